/*
 * Data access for the wms table and the tables tied to it (wms_in, wms_rate, ch_fee, fee_gain),
 * all through SqlHelper against the ConnectionStringLocalTransaction database. The basic methods
 * map one WmsEntity to a wms row keyed by GID and return filtered DataSets. The locking methods
 * take comma-separated GIDs and flag the wms rows plus the wms_in rows whose ASSOCIATEDNO equals
 * those GIDs. They then turn the summed wms_in ARFEE/APFEE into ch_fee rows and rebuild the
 * fee_gain totals for the business number, all in one transaction. setnotlock reverses this, and
 * updateStartBillingDate recomputes consecutive wms_rate billing end dates.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;
using System.Collections.Generic;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:WMS
    /// </summary>
	public class WmsDA
	{
        /// <summary>
        /// Keeps no fields; each method obtains its own connection or transaction from SqlHelper,
        /// so one instance can serve any number of calls in any order.
        /// </summary>
        public WmsDA()
		{}
		#region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(WmsEntity model)
        {
            // Inserts one wms row from the entity. The SQL text and the parameter array are built
            // separately and values are bound by array index, so the column list, the VALUES list,
            // the array and the index assignments below must all be kept in step when a column is
            // added or removed.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into wms(");
            strSql.Append("GID,WMSNO,WMSDATE,CUSTOMERNAME,WMSOP,STOREMAN,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETEUSER,DELETETIME,TRUCKNAME,GOODSPACK,GOODSPACKSTOCK,GOODSRKSL,GOODSSTOCK,ARFEE,APFEE,ASSOCIATEDNO,BLNO,FREESTORAGEPERIOD,CONTRACTNO,GOODSNAME,GOODSMODEL,CLIENTCODEOLD,CLIENTNAMEOLD,STORAGENAME,CHARGEUNIT,STARTBILLINGDATE,CUSTOMNO,CUSTNO,GOODSSTANDARD,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARCLIENT,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,ISCHANGE,CORPID,AREANAME,BANKVALUE,MARKETVALUE,BZTCHNO,CREATEUSER,CREATETIME,CLIENTBSNO");
            strSql.Append(") values (");
            // Five columns are filled by the server rather than from the model: MODIFIEDTIME,
            // DELETETIME and CREATETIME get getdate(), ISDELETE gets 0 and DELETEUSER an empty
            // string, so a new row always starts as not deleted whatever the entity holds for
            // those properties.
            strSql.Append("@GID,@WMSNO,@WMSDATE,@CUSTOMERNAME,@WMSOP,@STOREMAN,@MODIFIEDUSER,getdate(),0,'',getdate(),@TRUCKNAME,@GOODSPACK,@GOODSPACKSTOCK,@GOODSRKSL,@GOODSSTOCK,@ARFEE,@APFEE,@ASSOCIATEDNO,@BLNO,@FREESTORAGEPERIOD,@CONTRACTNO,@GOODSNAME,@GOODSMODEL,@CLIENTCODEOLD,@CLIENTNAMEOLD,@STORAGENAME,@CHARGEUNIT,@STARTBILLINGDATE,@CUSTOMNO,@CUSTNO,@GOODSSTANDARD,@GOODSPACKACTUAL,@GOODSRKSLACTUAL,@ARCLIENT,@FREESTORAGEPERIODAP,@STARTBILLINGDATEAP,@ISCHANGE,@CORPID,@AREANAME,@BANKVALUE,@MARKETVALUE,@BZTCHNO,@CREATEUSER,getdate(),@CLIENTBSNO");
            strSql.Append(") ");
            // One parameter per @ placeholder, 41 in all at indexes 0 to 40; the assignments that
            // follow depend on this exact order, for example index 33 is @ISCHANGE and index 40 is
            // @CLIENTBSNO.
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@WMSNO", SqlDbType.VarChar,100),
					new SqlParameter("@WMSDATE", SqlDbType.DateTime),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@WMSOP", SqlDbType.VarChar,10),
					new SqlParameter("@STOREMAN", SqlDbType.VarChar,10),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@TRUCKNAME", SqlDbType.VarChar,20),
					new SqlParameter("@GOODSPACK", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSRKSL", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal,9),
					new SqlParameter("@ARFEE", SqlDbType.Decimal,9),
					new SqlParameter("@APFEE", SqlDbType.Decimal,9),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@BLNO", SqlDbType.VarChar,100),
					new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int,4),
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),
					new SqlParameter("@CLIENTCODEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@STORAGENAME", SqlDbType.VarChar,20),
					new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@STARTBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@CUSTOMNO", SqlDbType.VarChar,20),
					new SqlParameter("@CUSTNO", SqlDbType.VarChar,30),
					new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSPACKACTUAL", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSRKSLACTUAL", SqlDbType.Decimal,9),
					new SqlParameter("@ARCLIENT", SqlDbType.VarChar,20),
					new SqlParameter("@FREESTORAGEPERIODAP", SqlDbType.Int,4),
					new SqlParameter("@STARTBILLINGDATEAP", SqlDbType.DateTime),
					new SqlParameter("@ISCHANGE", SqlDbType.Bit),
					new SqlParameter("@CORPID", SqlDbType.VarChar,36),
					new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
					new SqlParameter("@BANKVALUE", SqlDbType.Decimal,9),
					new SqlParameter("@MARKETVALUE", SqlDbType.Decimal,9),
					new SqlParameter("@BZTCHNO", SqlDbType.VarChar,100),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
                    new SqlParameter("@CLIENTBSNO", SqlDbType.VarChar,100)};
            // Indexes follow the array, not the SQL column list: @MODIFIEDUSER is index 6 and
            // @TRUCKNAME index 7 even though the server-filled columns sit between them in the
            // INSERT.
            parameters[0].Value = model.GID;
            parameters[1].Value = model.WMSNO;
            parameters[2].Value = model.WMSDATE;
            parameters[3].Value = model.CUSTOMERNAME;
            parameters[4].Value = model.WMSOP;
            parameters[5].Value = model.STOREMAN;
            parameters[6].Value = model.MODIFIEDUSER;
            parameters[7].Value = model.TRUCKNAME;
            parameters[8].Value = model.GOODSPACK;
            parameters[9].Value = model.GOODSPACKSTOCK;
            parameters[10].Value = model.GOODSRKSL;
            parameters[11].Value = model.GOODSSTOCK;
            parameters[12].Value = model.ARFEE;
            parameters[13].Value = model.APFEE;
            parameters[14].Value = model.ASSOCIATEDNO;
            parameters[15].Value = model.BLNO;
            parameters[16].Value = model.FREESTORAGEPERIOD;
            parameters[17].Value = model.CONTRACTNO;
            parameters[18].Value = model.GOODSNAME;
            parameters[19].Value = model.GOODSMODEL;
            parameters[20].Value = model.CLIENTCODEOLD;
            parameters[21].Value = model.CLIENTNAMEOLD;
            parameters[22].Value = model.STORAGENAME;
            parameters[23].Value = model.CHARGEUNIT;
            parameters[24].Value = model.STARTBILLINGDATE;
            parameters[25].Value = model.CUSTOMNO;
            parameters[26].Value = model.CUSTNO;
            parameters[27].Value = model.GOODSSTANDARD;
            parameters[28].Value = model.GOODSPACKACTUAL;
            parameters[29].Value = model.GOODSRKSLACTUAL;
            parameters[30].Value = model.ARCLIENT;
            parameters[31].Value = model.FREESTORAGEPERIODAP;
            parameters[32].Value = model.STARTBILLINGDATEAP;
            parameters[33].Value = model.ISCHANGE;
            parameters[34].Value = model.CORPID;
            parameters[35].Value = model.AREANAME;
            parameters[36].Value = model.BANKVALUE;
            parameters[37].Value = model.MARKETVALUE;
            parameters[38].Value = model.BZTCHNO;
            parameters[39].Value = model.CREATEUSER;
            parameters[40].Value = model.CLIENTBSNO;
            int result = 0;
            // The connection is created here and handed to SqlHelper; the using block disposes it
            // when the statement returns or throws.
            using (SqlConnection DBLocalTransaction = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The affected-row count decides the result: 1 when at least one row was inserted,
                // -1 when the statement ran but reported zero rows. Exceptions from SqlHelper are
                // not caught here and reach the caller, so -1 never stands for a database error.
                int iResult = SqlHelper.ExecuteNonQuery(DBLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                if (iResult > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(WmsEntity model)
        {
            // Rewrites every editable column of the wms row whose GID equals model.GID.
            // GOODSPACKACTUAL, GOODSRKSLACTUAL, ISCHANGE, CORPID, ISDELETE and the create and
            // delete fields are not in the SET list, so their stored values remain whatever the
            // entity holds for them.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update wms set ");
            strSql.Append(" WMSNO = @WMSNO , ");
            strSql.Append(" WMSDATE = @WMSDATE , ");
            strSql.Append(" CUSTOMERNAME = @CUSTOMERNAME , ");
            strSql.Append(" WMSOP = @WMSOP , ");
            strSql.Append(" STOREMAN = @STOREMAN , ");
            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
            // MODIFIEDTIME is stamped with the server clock, not taken from the entity.
            strSql.Append(" MODIFIEDTIME = getdate(), ");
            strSql.Append(" TRUCKNAME = @TRUCKNAME, ");
            strSql.Append(" GOODSPACK = @GOODSPACK , ");
            strSql.Append(" GOODSPACKSTOCK = @GOODSPACKSTOCK , ");
            strSql.Append(" GOODSRKSL = @GOODSRKSL , ");
            strSql.Append(" GOODSSTOCK = @GOODSSTOCK , ");
            strSql.Append(" ARFEE = @ARFEE , ");
            strSql.Append(" APFEE = @APFEE , ");
            strSql.Append(" ASSOCIATEDNO = @ASSOCIATEDNO , ");
            strSql.Append(" BLNO = @BLNO , ");
            strSql.Append(" FREESTORAGEPERIOD = @FREESTORAGEPERIOD , ");
            strSql.Append(" CONTRACTNO = @CONTRACTNO , ");
            strSql.Append(" GOODSNAME = @GOODSNAME , ");
            strSql.Append(" GOODSMODEL = @GOODSMODEL , ");
            strSql.Append(" CLIENTCODEOLD = @CLIENTCODEOLD , ");
            strSql.Append(" CLIENTNAMEOLD = @CLIENTNAMEOLD , ");
            strSql.Append(" STORAGENAME = @STORAGENAME , ");
            strSql.Append(" CHARGEUNIT = @CHARGEUNIT ,");
            strSql.Append(" STARTBILLINGDATE = @STARTBILLINGDATE, ");
            strSql.Append(" CUSTOMNO=@CUSTOMNO, ");
            strSql.Append(" CUSTNO=@CUSTNO, ");
            strSql.Append(" GOODSSTANDARD=@GOODSSTANDARD, ");
            strSql.Append(" ARCLIENT = @ARCLIENT, ");
            strSql.Append(" FREESTORAGEPERIODAP = @FREESTORAGEPERIODAP, ");
            strSql.Append(" STARTBILLINGDATEAP = @STARTBILLINGDATEAP, ");
            strSql.Append(" AREANAME = @AREANAME, ");
            strSql.Append(" BANKVALUE = @BANKVALUE, ");
            strSql.Append(" MARKETVALUE = @MARKETVALUE, ");
            strSql.Append(" BZTCHNO = @BZTCHNO, ");
            strSql.Append(" CLIENTBSNO = @CLIENTBSNO ");
            // GID is the only key; if it matches no row the statement still succeeds, with zero
            // rows affected.
            strSql.Append(" where GID=@GID  ");
            // One parameter per placeholder, 36 in all, with @GID first even though it appears
            // only in the WHERE clause; the assignments below use the same indexes.
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@WMSNO", SqlDbType.VarChar,100),
					new SqlParameter("@WMSDATE", SqlDbType.DateTime),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@WMSOP", SqlDbType.VarChar,10),
					new SqlParameter("@STOREMAN", SqlDbType.VarChar,10),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@TRUCKNAME", SqlDbType.VarChar,20),
					new SqlParameter("@GOODSPACK", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSRKSL", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal,9),
					new SqlParameter("@ARFEE", SqlDbType.Decimal,9),
					new SqlParameter("@APFEE", SqlDbType.Decimal,9),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@BLNO", SqlDbType.VarChar,100),
					new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int,4),
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSNAME", SqlDbType.VarChar,100),
					new SqlParameter("@GOODSMODEL", SqlDbType.VarChar,100),
					new SqlParameter("@CLIENTCODEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar,20),
					new SqlParameter("@STORAGENAME", SqlDbType.VarChar,100),
					new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@STARTBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@CUSTOMNO", SqlDbType.VarChar,20),
					new SqlParameter("@CUSTNO", SqlDbType.VarChar,30),
					new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar,100),
					new SqlParameter("@ARCLIENT", SqlDbType.VarChar,20),
					new SqlParameter("@FREESTORAGEPERIODAP", SqlDbType.Int,4),
					new SqlParameter("@STARTBILLINGDATEAP", SqlDbType.DateTime),
					new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
					new SqlParameter("@BANKVALUE", SqlDbType.Decimal,9),
					new SqlParameter("@MARKETVALUE", SqlDbType.Decimal,9),
					new SqlParameter("@BZTCHNO", SqlDbType.VarChar,100),
                    new SqlParameter("@CLIENTBSNO", SqlDbType.VarChar,100)};
            // From index 28 on the indexes differ from Add because the two ACTUAL quantities and
            // ISCHANGE are not updated: here index 28 is @ARCLIENT, while in Add it is
            // @GOODSPACKACTUAL.
            parameters[0].Value = model.GID;
            parameters[1].Value = model.WMSNO;
            parameters[2].Value = model.WMSDATE;
            parameters[3].Value = model.CUSTOMERNAME;
            parameters[4].Value = model.WMSOP;
            parameters[5].Value = model.STOREMAN;
            parameters[6].Value = model.MODIFIEDUSER;
            parameters[7].Value = model.TRUCKNAME;
            parameters[8].Value = model.GOODSPACK;
            parameters[9].Value = model.GOODSPACKSTOCK;
            parameters[10].Value = model.GOODSRKSL;
            parameters[11].Value = model.GOODSSTOCK;
            parameters[12].Value = model.ARFEE;
            parameters[13].Value = model.APFEE;
            parameters[14].Value = model.ASSOCIATEDNO;
            parameters[15].Value = model.BLNO;
            parameters[16].Value = model.FREESTORAGEPERIOD;
            parameters[17].Value = model.CONTRACTNO;
            parameters[18].Value = model.GOODSNAME;
            parameters[19].Value = model.GOODSMODEL;
            parameters[20].Value = model.CLIENTCODEOLD;
            parameters[21].Value = model.CLIENTNAMEOLD;
            parameters[22].Value = model.STORAGENAME;
            parameters[23].Value = model.CHARGEUNIT;
            parameters[24].Value = model.STARTBILLINGDATE;
            parameters[25].Value = model.CUSTOMNO;
            parameters[26].Value = model.CUSTNO;
            parameters[27].Value = model.GOODSSTANDARD;
            parameters[28].Value = model.ARCLIENT;
            parameters[29].Value = model.FREESTORAGEPERIODAP;
            parameters[30].Value = model.STARTBILLINGDATEAP;
            parameters[31].Value = model.AREANAME;
            parameters[32].Value = model.BANKVALUE;
            parameters[33].Value = model.MARKETVALUE;
            parameters[34].Value = model.BZTCHNO;
            parameters[35].Value = model.CLIENTBSNO;
            int result = 0;
            using (SqlConnection DBLocalTransaction = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Same result rule as Add: 1 when a row matched GID and was changed, -1 when none
                // matched; exceptions pass through to the caller.
                int iResult = SqlHelper.ExecuteNonQuery(DBLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                if (iResult > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }

            return result;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string GID)
        {
            // Removes only the wms row with the given GID; the related ch_fee, wms_in and wms_rate
            // rows are removed by GetWmsDel, which also deletes the wms row last.
            StringBuilder sb = new StringBuilder();
            sb.Append("delete from wms ");
            sb.Append(" where GID=@GID ");

            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;
            int result = 0;

            // A transaction is opened here and later committed or rolled back, while the delete
            // itself is issued through the connection-string overload of ExecuteNonQuery rather
            // than with myTrans.
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //基本操作
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sb.ToString(), parameters);
                    // result becomes 1 as soon as the statement returns, whether it removed one
                    // row or none, since the affected count is not read.
                    result = 1;

                    //提交事务
                    myTrans.Commit();
                }
                catch (Exception ex)
                {
                    // The catch sets -1, rolls back, sets -2 and rethrows, so callers receive the
                    // exception itself rather than a negative return; every transactional method
                    // below follows the same pattern.
                    result = -1;
                    myTrans.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs on both the commit path and the rethrow path.
                    SqlHelper.CloseConnection();
                }
            }
            return result;
            
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public WmsEntity GetModel(string GID)
        {
            // Loads one wms row by GID into a WmsEntity, copying each non-NULL column by its
            // ordinal in the select list.
            WmsEntity model = null;
            StringBuilder strSql = new StringBuilder();
            // The ordinals used below follow this select list exactly (0 is GID, 44 is
            // CLIENTBSNO); inserting or removing a column here shifts every later GetXxx index.
            // CORPID is not selected, so the loaded entity keeps its default for it.
            strSql.Append("select GID, WMSNO, WMSDATE, CUSTOMERNAME, WMSOP, STOREMAN, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,TRUCKNAME, GOODSPACK, GOODSPACKSTOCK, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ASSOCIATEDNO, BLNO, FREESTORAGEPERIOD, CONTRACTNO, GOODSNAME, GOODSMODEL, CLIENTCODEOLD, CLIENTNAMEOLD, STORAGENAME, CHARGEUNIT, STARTBILLINGDATE,CUSTOMNO,CUSTNO,GOODSSTANDARD,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARCLIENT, FREESTORAGEPERIODAP, STARTBILLINGDATEAP, ISCHANGE,AREANAME,BANKVALUE,MARKETVALUE,BZTCHNO,CREATEUSER,CREATETIME,CLIENTBSNO");
            strSql.Append("  from wms ");
            strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;

            // ExecuteReader receives the connection string, so the reader's connection comes from
            // SqlHelper; the using block disposes the reader when reading ends or fails.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters))
            {
                try
                {
                    // The entity is created before any row is read, so a GID with no match returns
                    // an empty WmsEntity, never null; callers must check a field such as GID to
                    // tell that nothing was found.
                    model = new WmsEntity();
                    // Every row read overwrites the same entity, so if several rows shared a GID
                    // the last one returned would be the one kept.
                    while (rdr.Read())
                    {
                        // NULL columns are skipped, leaving the property at its default. The typed
                        // getters need matching column types: GetBoolean at ordinals 8 and 37
                        // expects a bit column, GetInt32 at 20 and 35 an int, GetDecimal a
                        // decimal.
                        if (!rdr.IsDBNull(0))
                        {
                            model.GID = rdr.GetString(0);
                        }
                        if (!rdr.IsDBNull(1))
                        {
                            model.WMSNO = rdr.GetString(1);
                        }
                        if (!rdr.IsDBNull(2))
                        {
                            model.WMSDATE = rdr.GetDateTime(2);
                        }
                        if (!rdr.IsDBNull(3))
                        {
                            model.CUSTOMERNAME = rdr.GetString(3);
                        }
                        if (!rdr.IsDBNull(4))
                        {
                            model.WMSOP = rdr.GetString(4);
                        }
                        if (!rdr.IsDBNull(5))
                        {
                            model.STOREMAN = rdr.GetString(5);
                        }
                        if (!rdr.IsDBNull(6))
                        {
                            model.MODIFIEDUSER = rdr.GetString(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            model.MODIFIEDTIME = rdr.GetDateTime(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            model.ISDELETE = rdr.GetBoolean(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            model.DELETEUSER = rdr.GetString(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            model.DELETETIME = rdr.GetDateTime(10);
                        }
                        if (!rdr.IsDBNull(11))
                        {
                            model.TRUCKNAME = rdr.GetString(11);
                        }
                        if (!rdr.IsDBNull(12))
                        {
                            model.GOODSPACK = rdr.GetDecimal(12);
                        }
                        if (!rdr.IsDBNull(13))
                        {
                            model.GOODSPACKSTOCK = rdr.GetDecimal(13);
                        }
                        if (!rdr.IsDBNull(14))
                        {
                            model.GOODSRKSL = rdr.GetDecimal(14);
                        }
                        if (!rdr.IsDBNull(15))
                        {
                            model.GOODSSTOCK = rdr.GetDecimal(15);
                        }
                        if (!rdr.IsDBNull(16))
                        {
                            model.ARFEE = rdr.GetDecimal(16);
                        }
                        if (!rdr.IsDBNull(17))
                        {
                            model.APFEE = rdr.GetDecimal(17);
                        }
                        if (!rdr.IsDBNull(18))
                        {
                            model.ASSOCIATEDNO = rdr.GetString(18);
                        }
                        if (!rdr.IsDBNull(19))
                        {
                            model.BLNO = rdr.GetString(19);
                        }
                        if (!rdr.IsDBNull(20))
                        {
                            model.FREESTORAGEPERIOD = rdr.GetInt32(20);
                        }
                        if (!rdr.IsDBNull(21))
                        {
                            model.CONTRACTNO = rdr.GetString(21);
                        }
                        if (!rdr.IsDBNull(22))
                        {
                            model.GOODSNAME = rdr.GetString(22);
                        }
                        if (!rdr.IsDBNull(23))
                        {
                            model.GOODSMODEL = rdr.GetString(23);
                        }
                        if (!rdr.IsDBNull(24))
                        {
                            model.CLIENTCODEOLD = rdr.GetString(24);
                        }
                        if (!rdr.IsDBNull(25))
                        {
                            model.CLIENTNAMEOLD = rdr.GetString(25);
                        }
                        if (!rdr.IsDBNull(26))
                        {
                            model.STORAGENAME = rdr.GetString(26);
                        }
                        if (!rdr.IsDBNull(27))
                        {
                            model.CHARGEUNIT = rdr.GetString(27);
                        }
                        if (!rdr.IsDBNull(28))
                        {
                            model.STARTBILLINGDATE = rdr.GetDateTime(28);
                        }
                        if (!rdr.IsDBNull(29))
                        {
                            model.CUSTOMNO = rdr.GetString(29);
                        }
                        if (!rdr.IsDBNull(30))
                        {
                            model.CUSTNO = rdr.GetString(30);
                        }
                        if (!rdr.IsDBNull(31))
                        {
                            model.GOODSSTANDARD = rdr.GetString(31);
                        }
                        if (!rdr.IsDBNull(32))
                        {
                            model.GOODSPACKACTUAL = rdr.GetDecimal(32);
                        }
                        if (!rdr.IsDBNull(33))
                        {
                            model.GOODSRKSLACTUAL = rdr.GetDecimal(33);
                        }
                        if (!rdr.IsDBNull(34))
                        {
                            model.ARCLIENT = rdr.GetString(34);
                        }
                        if (!rdr.IsDBNull(35))
                        {
                            model.FREESTORAGEPERIODAP = rdr.GetInt32(35);
                        }
                        if (!rdr.IsDBNull(36))
                        {
                            model.STARTBILLINGDATEAP = rdr.GetDateTime(36);
                        }
                        if (!rdr.IsDBNull(37))
                        {
                            model.ISCHANGE = rdr.GetBoolean(37);
                        }
                        if (!rdr.IsDBNull(38))
                        {
                            model.AREANAME = rdr.GetString(38);
                        }
                        if (!rdr.IsDBNull(39))
                        {
                            model.BANKVALUE = rdr.GetDecimal(39);
                        }
                        if (!rdr.IsDBNull(40))
                        {
                            model.MARKETVALUE = rdr.GetDecimal(40);
                        }
                        if (!rdr.IsDBNull(41))
                        {
                            model.BZTCHNO = rdr.GetString(41);
                        }
                        if (!rdr.IsDBNull(42))
                        {
                            model.CREATEUSER = rdr.GetString(42);
                        }
                        if (!rdr.IsDBNull(43))
                        {
                            model.CREATETIME = rdr.GetDateTime(43);
                        }
                        if (!rdr.IsDBNull(44))
                        {
                            model.CLIENTBSNO = rdr.GetString(44);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrown to the caller; the enclosing using still disposes the reader.
                    throw ex;
                }
            }

            return model;
        }

        /// <summary>
        /// 根据查询条件，获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Returns all wms columns for rows matching strWhere, which is appended verbatim after
            // WHERE, so it must be a complete SQL condition without the keyword itself.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM wms ");
            // A blank or whitespace-only condition returns the whole table; a null strWhere throws
            // on Trim before any query runs.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }

            // OpenSqlDataSet takes only the connection string and the finished SQL text; no
            // parameters are passed.
            DataSet result = WebSqlHelper.SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            try
            {
                // An empty first table is turned into null, so callers get null for no rows and
                // never an empty DataSet.
                if (!(result.Tables[0].Rows.Count > 0))
                {
                    result = null;
                }
            }
            catch
            {
                // Any exception while reading Tables[0], such as a DataSet with no tables or a
                // null result, is swallowed and also yields null, so null cannot tell failure from
                // no match.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// 得到费用明细表的数据集
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns></returns>
        public DataSet GetRateListByCondition(string strSql)
        {
            // Runs the caller's complete SQL text unchanged and returns whatever DataSet
            // ExecuteDataset produces; the empty DataSet created first is simply replaced.
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }        

        /// <summary>
        /// 删除入库信息
        /// </summary>
        /// <param name="strSel">入库流水号</param>
        /// <param name="strUserID">操作用户</param>
        /// <returns>返回:空:正确,否则返回错误信息</returns>
        public string GetWmsDel(string strSel, string strUserID)
        {
            // Deletes one stock-in record and everything hung on it, child tables first: ch_fee
            // and wms_rate by BSNO, wms_in by ASSOCIATEDNO, then the wms row by GID. An empty
            // string means every step ran; otherwise the returned text names the table whose
            // delete failed.
            string strB = "";

            string strsqlb = "";

            // strSel is bound as the single @SEL value, so each IN(...) here compares against that
            // one string.
            strsqlb = "delete from ch_fee where BSNO in(@SEL)";
            if (!ExecuteWithSel(strsqlb, strSel))
            {
                strB = "费用表ch_fee删除操作出错！";
                return strB;
            }

            // 入库管理
            strsqlb = "delete from wms_in where ASSOCIATEDNO in(@SEL)";
            // Each step runs on its own through ExecuteWithSel with no shared transaction, so when
            // a later step fails the tables already deleted stay deleted and the method returns at
            // that point.
            if (!ExecuteWithSel(strsqlb, strSel))
            {
                strB = "入库台帐表wms_in删除操作出错！";
                return strB;
            }

            // 费用明细
            strsqlb = "delete from wms_rate where BSNO in(@SEL)";
            if (!ExecuteWithSel(strsqlb, strSel))
            {
                strB = "费用明细表wms_rate删除操作出错！";
                return strB;
            }

            // 入库管理
            strsqlb = "delete from wms where GID in(@SEL)";
            if (!ExecuteWithSel(strsqlb, strSel))
            {
                strB = "入库信息表wms删除操作出错！";
                return strB;
            }
            // Reached only when all four deletes returned true, so strB is still empty here.
            return strB;
        }
        /// <summary>
        /// 以入库流水号为参数执行语句
        /// </summary>
        private static bool ExecuteWithSel(string strSql, string strSel)
        {
            // Runs one statement with @SEL bound to strSel, null becoming an empty string, and
            // reduces the outcome to a flag: true once the statement returns, false on any
            // exception, whose details are dropped.
            try
            {
                SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@SEL", strSel ?? "") });
                return true;
            }
            catch
            {
                // The swallowed exception is what lets GetWmsDel report a per-table message
                // instead of throwing.
                return false;
            }
        }
        #endregion 删除入库信息

        #region

        /// <summary>
        /// 生成IN条件的参数名列表
        /// </summary>
        /// <param name="sGids">逗号分隔的GID</param>
        /// <param name="listParams">参数列表</param>
        /// <returns>参数名列表</returns>
        private static string BuildInParameters(string sGids, List<SqlParameter> listParams)
        {
            // Splits comma-separated GIDs and creates one named parameter per piece, so each value
            // is bound separately inside an IN list. For "a,b,c" it adds @ingid0, @ingid1 and
            // @ingid2 to listParams and returns "@ingid0,@ingid1,@ingid2". Pieces are neither
            // trimmed nor filtered: "a, b" binds " b" with its space, and an empty input still
            // yields one parameter holding an empty string.
            string[] arrGids = sGids.Split(',');
            StringBuilder sbNames = new StringBuilder();
            for (int k = 0; k < arrGids.Length; k++)
            {
                string strName = "@ingid" + k;
                if (k > 0) sbNames.Append(",");
                sbNames.Append(strName);
                // The same name string goes into the returned text and into listParams, which is
                // what ties the IN list to its values.
                listParams.Add(new SqlParameter(strName, arrGids[k]));
            }
            return sbNames.ToString();
        }

        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="sGids"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public int setislock(string sGids, string strUserID)
        {
            // Locks the given stock-in records and books their storage fees in one transaction. It
            // flags wms and wms_in, then, per GID, sums ARFEE and APFEE from wms_in, writes a
            // receivable (FEETYPE 1) and a payable (FEETYPE 2) ch_fee row for non-zero sums, and
            // inserts or refreshes the fee_gain totals for that business number. Any failure rolls
            // every step back and rethrows; success returns 1.
            string strSql;
            int result = 0;
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //---入库表
                    List<SqlParameter> listLockParams = new List<SqlParameter>();
                    // The IN list is built from the same GIDs for both tables; in wms_in the
                    // matching column is ASSOCIATEDNO, which links those rows to the wms GID.
                    strSql = "update wms set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where gid in (" + BuildInParameters(sGids, listLockParams) + ")";
                    listLockParams.Add(new SqlParameter("@LOCKUSER", strUserID ?? ""));
                    // result is set to a step code before each statement (-3 wms lock, -4 wms_in
                    // lock, -5 receivable insert, -6 payable insert); on failure the catch
                    // overwrites it and rethrows, so the method only returns after a full commit.
                    result = -3;
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, listLockParams.ToArray());

                    //---入库台帐表
                    listLockParams = new List<SqlParameter>();
                    // A fresh list and fresh parameter objects are built for the wms_in statement;
                    // LOCKUSER again falls back to an empty string when strUserID is null.
                    strSql = "update wms_in set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where ASSOCIATEDNO in (" + BuildInParameters(sGids, listLockParams) + ")";
                    listLockParams.Add(new SqlParameter("@LOCKUSER", strUserID ?? ""));
                    result = -4;
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, listLockParams.ToArray());

                    #region 插入操作费用

                    // The fee loop splits the trimmed list and drops empty pieces, unlike
                    // BuildInParameters, so "a,,b" locks with an extra empty parameter above but
                    // books fees only for a and b; each piece is trimmed again wherever it is
                    // bound.
                    string[] strsgids = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    object objECustomerName;
                    object objETruckName;
                    object objBSNO;
                    int flagsave;
                    object objOArfee;
                    object objOAPfee;
                    string strCustomerName;
                    string strTruckName;
                    string strBsno;
                    string strFee;
                    for (int i = 0; i < strsgids.Length; i++)
                    {
                        // A GID that already has ch_fee rows with WMSOUTBSNO equal to it is
                        // skipped, so locking twice does not book its storage fees twice;
                        // setnotlock deletes those rows, which lets a later lock book them again.
                        if (Convert.ToInt32(SqlHelper.ExecuteScalar(myTrans, CommandType.Text, "SELECT COUNT(*) FROM ch_fee WHERE WMSOUTBSNO = @GID", new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) })) > 0)
                        {
                            continue;
                        }
                        #region 自动参数化变量
                        //公共
                        string p_Gid = "@gid";
                        // These names are the placeholders used in the ch_fee INSERT below; each
                        // is paired by array position with a parameter in prams, not by its place
                        // in the SQL.
                        string p_Bsno = "@bsno";
                        string p_Fee_Type = "@fee_type";
                        string p_Fee_Name = "@fee_name";
                        string p_Remark = "@remark";
                        string p_Fee_Frt = "@fee_frt";
                        string p_Amount = "@amount";
                        string p_Currency = "@currency";
                        string p_Quantity = "@quantity";
                        string p_Fee_Status = "@fee_status";

                        //应收、应付
                        string p_Unit = "@unit";
                        string p_Unit_Price = "@unit_price";
                        string p_Comm_Rate = "@comm_rate";
                        string p_Customer_Name = "@customer_name";
                        string p_Exchange_Rate = "@exchange_rate";
                        string p_Is_Advance_Pay = "@is_advance_pay";

                        //应收启用状态
                        string p_Enter_Operator = "@enter_operator"; //操作人ID

                        //索引
                        string p_WmsOutBsno = "@WMSOUTBSNO";

                        #endregion
                        //客户名称
                        strSql = "SELECT top 1 ARCLIENT FROM wms WHERE GID = @GID";
                        // The receivable party is ARCLIENT of the wms row. ExecuteScalar yields
                        // null when no row matches and DBNull when the column is NULL;
                        // DBNull.ToString() is empty, so both end up as an empty name.
                        objECustomerName = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) });
                        if (objECustomerName == null) strCustomerName = "";
                        else strCustomerName = objECustomerName.ToString().Trim();

                        //车号
                        strSql = "SELECT top 1 TRUCKNAME FROM wms WHERE GID = @GID";
                        // The payable row uses TRUCKNAME as its party name, read and defaulted the
                        // same way.
                        objETruckName = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) });
                        if (objETruckName == null) strTruckName = "";
                        else strTruckName = objETruckName.ToString().Trim();

                        //业务流水号
                        strSql = "SELECT top 1 ASSOCIATEDNO FROM wms WHERE GID = @GID";
                        objBSNO = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) });
                        // The business number for the fee rows and for fee_gain is the record's
                        // ASSOCIATEDNO; when there is none (no row, NULL or blank) the GID itself
                        // is used, so GID G with a blank ASSOCIATEDNO books fees under BSNO G.
                        if (objBSNO == null || objBSNO.ToString().Trim() == "") strBsno = strsgids[i].ToString().Trim();
                        else strBsno = objBSNO.ToString().Trim();

                        // flagsave records whether this GID got at least one new ch_fee row; only
                        // then is fee_gain touched.
                        flagsave = 0;
                        //仓储应收
                        strSql = "SELECT isnull(sum(ARFEE),0) as hj FROM wms_in WHERE ASSOCIATEDNO = @ASSOCIATEDNO";
                        // isnull(sum(ARFEE),0) returns 0 both when no wms_in row has this
                        // ASSOCIATEDNO and when all ARFEE values are NULL, so the parse below
                        // always sees a number. Two wms_in rows with ARFEE 30 and 20 give a total
                        // of 50.
                        objOArfee = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", strsgids[i].ToString().Trim()) });
                        if (objOArfee == null) strFee = "0";
                        else strFee = objOArfee.ToString().Trim();

                        // A zero total books nothing; otherwise one receivable row is written
                        // whose unit price and amount both equal the total, so 50 gives UNITPRICE
                        // 50, QUANTITY 1, AMOUNT 50.
                        if (decimal.Parse(strFee) != 0)
                        {
                            flagsave = 1;
                            // ENTERDATE comes from the server clock here; setislockzx passes a
                            // caller-supplied date instead.
                            strSql = " INSERT INTO ch_fee (" +
                                        "GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT," +
                                        "CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE," +
                                        "FEESTATUS,WMSOUTBSNO) VALUES(" +
                                        "@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount," +
                                        "@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,GETDATE()," +
                                        "@fee_status,@WMSOUTBSNO) ";
                            // The array order, not the INSERT order, fixes the indexes used next:
                            // 0 is @gid, 13 @fee_type, 14 @bsno, 15 @enter_operator, 16
                            // @fee_status, 17 @WMSOUTBSNO.
                            SqlParameter[] prams ={
                                new SqlParameter(p_Gid, SqlDbType.VarChar, 36),
                                new SqlParameter(p_Fee_Name, SqlDbType.VarChar,100),
                                new SqlParameter(p_Customer_Name, SqlDbType.VarChar,50),
                                new SqlParameter(p_Unit, SqlDbType.VarChar,20),
                                new SqlParameter(p_Unit_Price, SqlDbType.Decimal),
                                new SqlParameter(p_Quantity, SqlDbType.Decimal),
                                new SqlParameter(p_Comm_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Amount,SqlDbType.Decimal),
                                new SqlParameter(p_Currency, SqlDbType.VarChar,20),
                                new SqlParameter(p_Exchange_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Fee_Frt, SqlDbType.VarChar,20),
                                new SqlParameter(p_Remark,SqlDbType.VarChar),
                                new SqlParameter(p_Is_Advance_Pay,SqlDbType.Bit),
                                new SqlParameter(p_Fee_Type,SqlDbType.Int),
                                new SqlParameter(p_Bsno,SqlDbType.VarChar,100),
                                new SqlParameter(p_Enter_Operator,SqlDbType.VarChar,50),
                                new SqlParameter(p_Fee_Status,SqlDbType.Int),
                                new SqlParameter(p_WmsOutBsno ,SqlDbType.VarChar,100)
                                        };
                            // Each fee row gets a new GUID string as its GID, so rows from
                            // repeated bookings never collide on that column.
                            prams[0].Value = Guid.NewGuid().ToString();
                            prams[1].Value = "仓储装卸费";
                            prams[2].Value = strCustomerName.Trim();
                            prams[3].Value = "重量";
                            prams[4].Value = decimal.Parse(strFee);
                            // Quantity, commission rate and exchange rate are fixed at 1 and the
                            // currency at RMB, so in the fee_gain sums these rows count only in
                            // the RMB columns and never in the USD conversion.
                            prams[5].Value = 1;
                            prams[6].Value = 1;
                            prams[7].Value = decimal.Parse(strFee);
                            prams[8].Value = "RMB";
                            prams[9].Value = 1;
                            prams[10].Value = "";
                            prams[11].Value = "";
                            prams[12].Value = false;
                            // FEETYPE 1 marks the row as receivable; the fee_gain statements sum
                            // FEETYPE 1 as DR and FEETYPE 2 as CR.
                            prams[13].Value = 1;
                            prams[14].Value = strBsno.Trim();
                            prams[15].Value = strUserID;
                            prams[16].Value = 0;
                            // WMSOUTBSNO stores the wms GID independently of BSNO; it is the key
                            // used by the skip check above and by the delete in setnotlock.
                            prams[17].Value = strsgids[i].ToString().Trim();

                            result = -5;
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, prams);
                        }

                        //仓储应付
                        strSql = "SELECT isnull(sum(APFEE),0) as hj FROM wms_in WHERE ASSOCIATEDNO = @ASSOCIATEDNO";
                        // Payables are summed from APFEE of the same wms_in rows, with the same
                        // zero fallback.
                        objOAPfee = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", strsgids[i].ToString().Trim()) });
                        if (objOAPfee == null) strFee = "0";
                        else strFee = objOAPfee.ToString().Trim();

                        // A non-zero payable total produces a second ch_fee row that differs from
                        // the receivable one only in its GUID, its party name (the truck name
                        // instead of ARCLIENT) and FEETYPE 2.
                        if (decimal.Parse(strFee) != 0)
                        {
                            flagsave = 1;
                            strSql = " INSERT INTO ch_fee (" +
                                        "GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT," +
                                        "CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE," +
                                        "FEESTATUS,WMSOUTBSNO) VALUES(" +
                                        "@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount," +
                                        "@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,GETDATE()," +
                                        "@fee_status,@WMSOUTBSNO) ";
                            SqlParameter[] prams ={
                                new SqlParameter(p_Gid, SqlDbType.VarChar, 36),
                                new SqlParameter(p_Fee_Name, SqlDbType.VarChar,100),
                                new SqlParameter(p_Customer_Name, SqlDbType.VarChar,50),
                                new SqlParameter(p_Unit, SqlDbType.VarChar,20),
                                new SqlParameter(p_Unit_Price, SqlDbType.Decimal),
                                new SqlParameter(p_Quantity, SqlDbType.Decimal),
                                new SqlParameter(p_Comm_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Amount,SqlDbType.Decimal),
                                new SqlParameter(p_Currency, SqlDbType.VarChar,20),
                                new SqlParameter(p_Exchange_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Fee_Frt, SqlDbType.VarChar,20),
                                new SqlParameter(p_Remark,SqlDbType.VarChar),
                                new SqlParameter(p_Is_Advance_Pay,SqlDbType.Bit),
                                new SqlParameter(p_Fee_Type,SqlDbType.Int),
                                new SqlParameter(p_Bsno,SqlDbType.VarChar,100),
                                new SqlParameter(p_Enter_Operator,SqlDbType.VarChar,50),
                                new SqlParameter(p_Fee_Status,SqlDbType.Int),
                                new SqlParameter(p_WmsOutBsno ,SqlDbType.VarChar,100)
                                        };
                            prams[0].Value =  Guid.NewGuid().ToString();
                            prams[1].Value = "仓储装卸费";
                            prams[2].Value = strTruckName.Trim();
                            prams[3].Value = "重量";
                            prams[4].Value = decimal.Parse(strFee);
                            prams[5].Value = 1;
                            prams[6].Value = 1;
                            prams[7].Value = decimal.Parse(strFee);
                            prams[8].Value = "RMB";
                            prams[9].Value = 1;
                            prams[10].Value = "";
                            prams[11].Value = "";
                            prams[12].Value = false;
                            prams[13].Value = 2;
                            prams[14].Value = strBsno.Trim();
                            prams[15].Value = strUserID;
                            prams[16].Value = 0;
                            prams[17].Value = strsgids[i].ToString().Trim();

                            result = -6;
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, prams);
                        }
                        // fee_gain holds one summary row per BSNO: if none exists it is inserted
                        // from the ch_fee totals, otherwise its totals are recalculated in place.
                        if (flagsave == 1)
                        {
                            strSql = "SELECT BSNO FROM fee_gain WHERE BSNO = @BSNO ";
                            // The existence check relies on ExecuteScalar returning null only when
                            // no fee_gain row has this BSNO.
                            object objBSno = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@BSNO", strBsno) });
                            if (objBSno == null)
                            {
                                SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@create_user",SqlDbType.VarChar,36)
                                };
                                paramsn[0].Value = strBsno;
                                paramsn[1].Value = strUserID;
                                // The INSERT joins two aggregates over this BSNO's ch_fee rows
                                // whose FEENAME is listed in code_fee under the filtered category:
                                // B gives per-currency DR/CR sums and RMB/USD profit, A gives
                                // RMB-converted totals and the profit rate. Settlement and
                                // other-currency columns are written as 0. The rows just booked
                                // count only if their fixed FEENAME is listed there.
                                strSql = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD," +
                                                " STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT," +
                                                " DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)" +
                                                " SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR," +
                                                " 0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT," +
                                                " SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM " +
                                                " (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B, " +
                                                " (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL," +
                                                " SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT," +
                                                " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE," +
                                                " @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME  " +
                                                " FROM  (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                                // Worked example: qualifying rows of RMB 100 receivable and USD 10
                                // receivable at rate 7 give DRTTL 100 + 70 = 170; a CR total of
                                // 100 gives TTLPROFIT 70 and PROFITRATE ROUND(70/100,4)*100 =
                                // "70.00%". A CR total of 0 is written as "100.00%". B is grouped
                                // by BSNO, so with no qualifying ch_fee rows B is empty and
                                // nothing is inserted.
                                SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                            }
                            else
                            {
                                SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@modified_user",SqlDbType.VarChar,36)
                                };
                                paramsn[0].Value = strBsno;
                                paramsn[1].Value = strUserID;
                                // The UPDATE recomputes the same totals from the current ch_fee
                                // rows and leaves CREATEUSER and the settlement columns untouched.
                                // Its B and A are ungrouped aggregates that always return one row;
                                // with no qualifying ch_fee rows the sums are NULL and the stored
                                // totals become NULL.
                                strSql = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, " +
                                                " USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE " +
                                                " FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR " +
                                                " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B, " +
                                                " (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL," +
                                                " SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, " +
                                                " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE " +
                                                " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
                                SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                            }
                        }
                    }
                    #endregion

                    // Commit happens only after every GID has been processed, and result is set to
                    // 1 after it, so 1 always means the whole batch was committed.
                    myTrans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    myTrans.Rollback();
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


        /// <summary>
        /// 选择票日期锁定
        /// </summary>
        /// <param name="sGids"></param>
        /// <param name="strUserID"></param>
        /// <param name="strislockdate"></param>
        /// <returns></returns>
        public int setislockzx(string sGids, string strUserID, string strislockdate)
        {
            // Variant of setislock that stamps a caller-chosen date: LOCKTIME on wms and wms_in
            // and ENTERDATE on booked ch_fee rows come from strislockdate. Its fee rules differ:
            // no check for existing ch_fee rows, the receivable party is CUSTOMERNAME, a row is
            // booked only when its party name is non-empty, and BSNO and the fee_gain key are the
            // GID itself rather than ASSOCIATEDNO.
            string strSql;
            int result = 0;
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //---入库表
                    List<SqlParameter> listLockParams = new List<SqlParameter>();
                    strSql = "update wms set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=@LOCKTIME where gid in (" + BuildInParameters(sGids, listLockParams) + ")";
                    listLockParams.Add(new SqlParameter("@LOCKUSER", strUserID ?? ""));
                    // strislockdate is trimmed and passed as a string parameter for the database
                    // to store; a null strislockdate throws here, inside the try, so the
                    // transaction is rolled back.
                    listLockParams.Add(new SqlParameter("@LOCKTIME", strislockdate.Trim()));
                    result = -3;
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, listLockParams.ToArray());

                    //---入库台帐表
                    listLockParams = new List<SqlParameter>();
                    strSql = "update wms_in set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=@LOCKTIME where ASSOCIATEDNO in (" + BuildInParameters(sGids, listLockParams) + ")";
                    listLockParams.Add(new SqlParameter("@LOCKUSER", strUserID ?? ""));
                    listLockParams.Add(new SqlParameter("@LOCKTIME", strislockdate.Trim()));
                    result = -4;
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, listLockParams.ToArray());


                    #region 插入操作费用
                    // Same splitting as in setislock: empty pieces are dropped and each GID is
                    // trimmed where it is bound.
                    string[] strsgids = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    object objECustomerName;
                    object objETruckName;
                    int flagsave;
                    object objOArfee;
                    object objOAPfee;
                    string strCustomerName;
                    string strTruckName;
                    string strFee;

                    // There is no check for existing ch_fee rows here, so each call adds new fee
                    // rows for every GID with non-zero totals and a party name, and fee_gain is
                    // recomputed over all of them.
                    for (int i = 0; i < strsgids.Length; i++)
                    {
                        //1.应收
                        #region 自动参数化变量
                        //公共
                        string p_Gid = "@gid";
                        string p_Bsno = "@bsno";
                        string p_Fee_Type = "@fee_type";
                        string p_Fee_Name = "@fee_name";
                        string p_Remark = "@remark";
                        string p_Fee_Frt = "@fee_frt";
                        string p_Amount = "@amount";
                        string p_Currency = "@currency";
                        string p_Quantity = "@quantity";
                        string p_Fee_Status = "@fee_status";

                        //应收、应付
                        string p_Unit = "@unit";
                        string p_Unit_Price = "@unit_price";
                        string p_Comm_Rate = "@comm_rate";
                        string p_Customer_Name = "@customer_name";
                        string p_Exchange_Rate = "@exchange_rate";
                        string p_Is_Advance_Pay = "@is_advance_pay";

                        //应收启用状态
                        string p_Enter_Operator = "@enter_operator"; //操作人ID

                        //索引
                        string p_WmsOutBsno = "@WMSOUTBSNO";

                        #endregion
                        //客户名称
                        strSql = "SELECT CUSTOMERNAME FROM wms WHERE GID = @GID";
                        // CUSTOMERNAME, not ARCLIENT, names the receivable party here; no row or a
                        // NULL value gives an empty name, which blocks the receivable booking
                        // below.
                        objECustomerName = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) });
                        if (objECustomerName == null) strCustomerName = "";
                        else strCustomerName = objECustomerName.ToString().Trim();

                        //车号
                        strSql = "SELECT TRUCKNAME FROM wms WHERE GID = @GID";
                        objETruckName = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strsgids[i].ToString().Trim()) });
                        if (objETruckName == null) strTruckName = "";
                        else strTruckName = objETruckName.ToString().Trim();

                        flagsave = 0;
                        //仓储应收
                        strSql = "SELECT isnull(sum(ARFEE),0) as hj FROM wms_in WHERE ASSOCIATEDNO = @ASSOCIATEDNO";
                        // Totals come from wms_in rows whose ASSOCIATEDNO is this GID, with isnull
                        // turning an empty set into 0.
                        objOArfee = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", strsgids[i].ToString().Trim()) });
                        if (objOArfee == null) strFee = "0";
                        else strFee = objOArfee.ToString().Trim();

                        // Both a non-zero total and a non-empty customer name are required; an
                        // ARFEE total of 50 with no customer name books nothing and leaves
                        // flagsave at 0 unless the payable side books.
                        if (decimal.Parse(strFee) != 0 && strCustomerName != "")
                        {
                            flagsave = 1;
                            strSql = " INSERT INTO ch_fee (" +
                                        "GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT," +
                                        "CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE," +
                                        "FEESTATUS,WMSOUTBSNO) VALUES(" +
                                        "@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount," +
                                        "@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,@ENTERDATE," +
                                        "@fee_status,@WMSOUTBSNO) ";
                            // This array has 19 entries because @ENTERDATE is a parameter here, at
                            // index 16, which moves @fee_status to 17 and @WMSOUTBSNO to 18.
                            SqlParameter[] prams ={
                                new SqlParameter(p_Gid, SqlDbType.VarChar, 36),
                                new SqlParameter(p_Fee_Name, SqlDbType.VarChar,100),
                                new SqlParameter(p_Customer_Name, SqlDbType.VarChar,50),
                                new SqlParameter(p_Unit, SqlDbType.VarChar,20),
                                new SqlParameter(p_Unit_Price, SqlDbType.Decimal),
                                new SqlParameter(p_Quantity, SqlDbType.Decimal),
                                new SqlParameter(p_Comm_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Amount,SqlDbType.Decimal),
                                new SqlParameter(p_Currency, SqlDbType.VarChar,20),
                                new SqlParameter(p_Exchange_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Fee_Frt, SqlDbType.VarChar,20),
                                new SqlParameter(p_Remark,SqlDbType.VarChar),
                                new SqlParameter(p_Is_Advance_Pay,SqlDbType.Bit),
                                new SqlParameter(p_Fee_Type,SqlDbType.Int),
                                new SqlParameter(p_Bsno,SqlDbType.VarChar,100),
                                new SqlParameter(p_Enter_Operator,SqlDbType.VarChar,50),
                                new SqlParameter("@ENTERDATE",SqlDbType.DateTime),
                                new SqlParameter(p_Fee_Status,SqlDbType.Int),
                                new SqlParameter(p_WmsOutBsno ,SqlDbType.VarChar,100)
                                        };
                            prams[0].Value = Guid.NewGuid().ToString();
                            prams[1].Value = "仓储装卸费";
                            prams[2].Value = strCustomerName.Trim();
                            prams[3].Value = "重量";
                            prams[4].Value = decimal.Parse(strFee);
                            prams[5].Value = 1;
                            prams[6].Value = 1;
                            prams[7].Value = decimal.Parse(strFee);
                            prams[8].Value = "RMB";
                            prams[9].Value = 1;
                            prams[10].Value = "";
                            prams[11].Value = "";
                            prams[12].Value = false;
                            prams[13].Value = 1;
                            // BSNO is the GID itself, so fees booked here are summed in fee_gain
                            // under the GID, not under ASSOCIATEDNO.
                            prams[14].Value = strsgids[i].ToString().Trim();
                            prams[15].Value = strUserID;
                            // DateTime.Parse uses the current culture and runs only when a fee is
                            // booked, so a date it cannot read fails here and rolls back the locks
                            // made above in the same transaction.
                            prams[16].Value = DateTime.Parse(strislockdate.Trim());
                            prams[17].Value = 0;
                            prams[18].Value = strsgids[i].ToString().Trim();

                            result = -5;
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, prams);
                        }

                        //仓储应付
                        strSql = "SELECT isnull(sum(APFEE),0) as hj FROM wms_in WHERE ASSOCIATEDNO = @ASSOCIATEDNO";
                        objOAPfee = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", strsgids[i].ToString().Trim()) });
                        if (objOAPfee == null) strFee = "0";
                        else strFee = objOAPfee.ToString().Trim();

                        // The payable row likewise needs a non-empty TRUCKNAME besides a non-zero
                        // APFEE total.
                        if (decimal.Parse(strFee) != 0 && strTruckName != "")
                        {
                            flagsave = 1;
                            strSql = " INSERT INTO ch_fee (" +
                                        "GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT," +
                                        "CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE," +
                                        "FEESTATUS,WMSOUTBSNO) VALUES(" +
                                        "@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount," +
                                        "@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,@ENTERDATE," +
                                        "@fee_status,@WMSOUTBSNO) ";
                            SqlParameter[] prams ={
                                new SqlParameter(p_Gid, SqlDbType.VarChar, 36),
                                new SqlParameter(p_Fee_Name, SqlDbType.VarChar,100),
                                new SqlParameter(p_Customer_Name, SqlDbType.VarChar,50),
                                new SqlParameter(p_Unit, SqlDbType.VarChar,20),
                                new SqlParameter(p_Unit_Price, SqlDbType.Decimal),
                                new SqlParameter(p_Quantity, SqlDbType.Decimal),
                                new SqlParameter(p_Comm_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Amount,SqlDbType.Decimal),
                                new SqlParameter(p_Currency, SqlDbType.VarChar,20),
                                new SqlParameter(p_Exchange_Rate, SqlDbType.Decimal),
                                new SqlParameter(p_Fee_Frt, SqlDbType.VarChar,20),
                                new SqlParameter(p_Remark,SqlDbType.VarChar),
                                new SqlParameter(p_Is_Advance_Pay,SqlDbType.Bit),
                                new SqlParameter(p_Fee_Type,SqlDbType.Int),
                                new SqlParameter(p_Bsno,SqlDbType.VarChar,100),
                                new SqlParameter(p_Enter_Operator,SqlDbType.VarChar,50),
                                new SqlParameter("@ENTERDATE",SqlDbType.DateTime),
                                new SqlParameter(p_Fee_Status,SqlDbType.Int),
                                new SqlParameter(p_WmsOutBsno ,SqlDbType.VarChar,100)
                                        };
                            prams[0].Value = Guid.NewGuid().ToString();
                            prams[1].Value = "仓储装卸费";
                            prams[2].Value = strTruckName.Trim();
                            prams[3].Value = "重量";
                            prams[4].Value = decimal.Parse(strFee);
                            prams[5].Value = 1;
                            prams[6].Value = 1;
                            prams[7].Value = decimal.Parse(strFee);
                            prams[8].Value = "RMB";
                            prams[9].Value = 1;
                            prams[10].Value = "";
                            prams[11].Value = "";
                            prams[12].Value = false;
                            prams[13].Value = 2;
                            prams[14].Value = strsgids[i].ToString().Trim();
                            prams[15].Value = strUserID;
                            prams[16].Value = DateTime.Parse(strislockdate.Trim());
                            prams[17].Value = 0;
                            prams[18].Value = strsgids[i].ToString().Trim();

                            result = -6;
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, prams);
                        }

                        // fee_gain is maintained under the GID, with the same insert-or-update
                        // statements and the same NULL and empty-set behaviour as in setislock.
                        if (flagsave == 1) 
                        {
                            strSql = "SELECT BSNO FROM fee_gain WHERE BSNO = @BSNO ";
                            object objBSno = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@BSNO", strsgids[i].ToString().Trim()) });
                            if (objBSno == null)
                            {
                                SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@create_user",SqlDbType.VarChar,36)
                                };
                                paramsn[0].Value = strsgids[i].ToString().Trim();
                                paramsn[1].Value = strUserID;
                                strSql = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD," +
                                                " STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT," +
                                                " DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)" +
                                                " SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR," +
                                                " 0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT," +
                                                " SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM " +
                                                " (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B, " +
                                                " (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL," +
                                                " SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT," +
                                                " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE," +
                                                " @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME  " +
                                                " FROM  (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                                SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                            }
                            else
                            {
                                SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@modified_user",SqlDbType.VarChar,36)
                                };
                                paramsn[0].Value = strsgids[i].ToString().Trim();
                                paramsn[1].Value = strUserID;
                                strSql = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, " +
                                                " USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE " +
                                                " FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR " +
                                                " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B, " +
                                                " (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL," +
                                                " SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, " +
                                                " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE " +
                                                " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                                " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                                " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                                " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
                                SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                            }
                        }
                    }
                    #endregion

                    // Commits all locks and fee rows together; result becomes 1 only after this.
                    myTrans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    myTrans.Rollback();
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

        /// <summary>
        /// 取消锁定
        /// </summary>
        /// <param name="strgids"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public int setnotlock(string strgids, string strUserID)
        {
            // Unlocks records one GID at a time in a single transaction: deletes the ch_fee rows
            // booked for the GID (matched by WMSOUTBSNO), clears the lock flag on wms_in and wms,
            // and recomputes fee_gain for the record's business number. LOCKUSER and LOCKTIME are
            // overwritten with the unlocking user and the server time rather than cleared.
            string strSql;
            int result = 0;
            // The list is split before the transaction opens; an empty or all-comma string gives
            // no GIDs, so the method commits an empty transaction and returns 1.
            string[] strgidss = strgids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    object objBSNO;
                    string strBsno;
                    for (int i = 0; i < strgidss.Length; i++)
                    {
                        //---删除费用表
                        strSql = "delete from ch_fee where WMSOUTBSNO in (@GID)";
                        result = -5;
                        // Each IN (@GID) holds a single bound value, so every statement in the
                        // loop affects only rows for the current GID.
                        SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strgidss[i].ToString().Trim()) });

                        //---入库台帐表
                        strSql = "update wms_in set ISLOCK=0,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where ASSOCIATEDNO in (@GID)";
                        result = -4;
                        // Order within the loop is fees, then wms_in, then wms; all share myTrans,
                        // so either all of them are committed or none.
                        SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@LOCKUSER", strUserID ?? ""), new SqlParameter("@GID", strgidss[i].ToString().Trim()) });

                        //---入库表
                        strSql = "update wms set ISLOCK=0,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where gid in (@GID)";
                        result = -3;
                        SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@LOCKUSER", strUserID ?? ""), new SqlParameter("@GID", strgidss[i].ToString().Trim()) });


                        strSql = "SELECT ASSOCIATEDNO FROM wms WHERE GID in (@GID)";
                        // The business number is the record's ASSOCIATEDNO, read after the unlock
                        // updates, which do not change it; when no wms row matches, the GID is
                        // used instead.
                        objBSNO = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@GID", strgidss[i].ToString().Trim()) });
                        if (objBSNO == null) strBsno = strgidss[i].ToString().Trim();
                        else strBsno = objBSNO.ToString().Trim();

                        // If fee_gain has no row for this business number, the same INSERT as in
                        // setislock is tried; with the fee rows just deleted its grouped subquery
                        // may find nothing, in which case no row is inserted.
                        strSql = "SELECT BSNO FROM fee_gain WHERE BSNO = @BSNO ";
                        object objBSNO1 = SqlHelper.ExecuteScalar(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@BSNO", strBsno) });
                        if (objBSNO1 == null)
                        {
                            SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@create_user",SqlDbType.VarChar,36)
                                };
                            paramsn[0].Value = strBsno;
                            paramsn[1].Value = strUserID;
                            // Same statement as the setislock INSERT, so any change to the
                            // fee_gain formulas must be made in all six copies in this class.
                            strSql = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD," +
                                            " STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT," +
                                            " DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)" +
                                            " SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR," +
                                            " 0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT," +
                                            " SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM " +
                                            " (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                            " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE " +
                                            " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B, " +
                                            " (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL," +
                                            " SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT," +
                                            " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE," +
                                            " @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME  " +
                                            " FROM  (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, " +
                                            " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                            " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                        }
                        else
                        {
                            SqlParameter[] paramsn ={
                                    new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                    new SqlParameter("@modified_user",SqlDbType.VarChar,36)
                                };
                            paramsn[0].Value = strBsno;
                            paramsn[1].Value = strUserID;
                            // Otherwise the existing summary is recalculated from what remains in
                            // ch_fee; if the deleted rows were the only qualifying ones, the
                            // totals become NULL because the sums run over no rows.
                            strSql = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, " +
                                            " USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE " +
                                            " FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR " +
                                            " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                            " FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B, " +
                                            " (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL," +
                                            " SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, " +
                                            " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE " +
                                            " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                                            " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                                            " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
                            SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, paramsn);
                        }
                    }
                    // Commit covers every GID; any failure earlier rolls back all deletes and
                    // unlocks together.
                    myTrans.Commit();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    myTrans.Rollback();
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

        

        /// <summary>
        /// 更新起算日期和免费保管期
        /// </summary>
        /// <param name="StartBillingDate"></param>
        /// <param name="FreeStorageperiod"></param>
        /// <param name="strParentGID"></param>
        /// <param name="strUserID"></param>
        /// <param name="strShowName"></param>
        /// <returns></returns>
        public int updateStartBillingDate(string StartBillingDate, string FreeStorageperiod, string strParentGID, string strUserID, string strShowName)
        {
            // Sets the billing start date and free storage period of one wms record, copies the
            // period to its wms_in rows, and, when a start date is given, rewrites the
            // ENDBILLINGDATE of each FEETYPE 1 wms_rate row so that the periods follow one another
            // without gaps. Everything runs in one transaction and is rolled back together on any
            // failure.
            int result = 0;
            using (SqlTransaction myTrans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //---入库表
                    string strSql = "update wms set STARTBILLINGDATE=@STARTBILLINGDATE, FREESTORAGEPERIOD=@FREESTORAGEPERIOD, MODIFIEDUSER=@MODIFIEDUSER, MODIFIEDTIME=getdate() where gid=@GID";
                    result = -3;
                    // The date and period arrive as strings and are sent as string parameters,
                    // null becoming an empty string; converting them to the column types is left
                    // to the database.
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] {
                        new SqlParameter("@STARTBILLINGDATE", StartBillingDate ?? ""),
                        new SqlParameter("@FREESTORAGEPERIOD", FreeStorageperiod ?? ""),
                        new SqlParameter("@MODIFIEDUSER", strUserID ?? ""),
                        new SqlParameter("@GID", strParentGID ?? "") });

                    //---入库台帐表
                    strSql = "update wms_in set FREESTORAGEPERIOD=@FREESTORAGEPERIOD, MODIFIEDUSER=@MODIFIEDUSER, MODIFIEDTIME=getdate() where ASSOCIATEDNO=@ASSOCIATEDNO";
                    result = -4;
                    // wms_in rows are matched by ASSOCIATEDNO = strParentGID, the same link as in
                    // the locking methods; only the free period is copied there, not the start
                    // date.
                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] {
                        new SqlParameter("@FREESTORAGEPERIOD", FreeStorageperiod ?? ""),
                        new SqlParameter("@MODIFIEDUSER", strUserID ?? ""),
                        new SqlParameter("@ASSOCIATEDNO", strParentGID ?? "") });

                    //---费用明细项表
                    if (StartBillingDate != "")
                    {
                        //---记录开始日期
                        DateTime dtStartBillingDate = DateTime.Parse(StartBillingDate);

                        //---获取入库费用表的信息
                        strSql = "SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEUNIT,FEEPRICE,ADDPRICE,CAPPRICE," +
                            "convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE," +
                            "REMARK,MODIFIEDUSER,MODIFIEDTIME,BSNO " +
                            "FROM wms_rate " +
                            "WHERE BSNO=@BSNO and FEETYPE=1 " +       //只更新进货的费用
                            "ORDER BY FEETYPE,FEEGRADE,CREATEUSER";
                        // Rows are read inside the same transaction; their order by FEEGRADE and
                        // then CREATEUSER defines the sequence of periods. A null StartBillingDate
                        // passes the empty-string test above and throws in DateTime.Parse, which
                        // rolls back the two updates.
                        DataSet ds = SqlHelper.ExecuteQueryDataset(myTrans, CommandType.Text, strSql, new SqlParameter[] { new SqlParameter("@BSNO", strParentGID.ToString().Trim()) });
                        // A null DataSet skips the recalculation without error.
                        if (ds != null)
                        {
                            // With no wms_rate rows only the wms and wms_in updates are committed.
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                //---做第一个日期的偏移量
                                DateTime dt = dtStartBillingDate;
                                // dt is the start of the current period and moves forward row by
                                // row; dtEndBillingDate keeps the last computed end, which is what
                                // a row whose FEEUNIT names neither unit gets written with.
                                DateTime dtEndBillingDate = dtStartBillingDate;
                                // Trace for two day-based rows of 10 and 30 starting on day D: the
                                // first ends on D+9 and dt moves to D+10, the second ends on D+39
                                // and dt moves to D+40.
                                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                                {
                                    string strGID = ds.Tables[0].Rows[j]["GID"].ToString().Trim();
                                    string strFeeType = ds.Tables[0].Rows[j]["FEETYPE"].ToString().Trim();
                                    string strFeeScale = ds.Tables[0].Rows[j]["FEESCALE"].ToString().Trim();
                                    // FEESCALE is parsed with int.Parse only when the unit
                                    // matches, so a non-integer scale throws there and rolls back
                                    // the whole update.
                                    string strFeeUnit = ds.Tables[0].Rows[j]["FEEUNIT"].ToString().Trim();

                                //---如果周期单位是月份，按用户输入的数值做偏移
                                    if (strFeeUnit.IndexOf("月") > -1)
                                    {
                                        // A month period ends the day before the same day-of-month
                                        // FEESCALE months later: starting on the 15th with
                                        // FEESCALE 1 gives the 14th of the next month. AddMonths
                                        // clamps to the month's last day, so a start on the 31st
                                        // into a 30-day month ends on the 29th.
                                        dt = dt.AddMonths(int.Parse(strFeeScale.Trim()));
                                        dt = dt.AddDays(-1);
                                        dtEndBillingDate = dt.Date;
                                    }
                                //---如果周期单位是天，计算在开始日+9天 或 开始日+29天的日期
                                    else if (strFeeUnit.IndexOf("天") > -1)
                                    {
                                        // A day period counts the start day itself: starting on
                                        // day D, FEESCALE 10 ends on D+9 and FEESCALE 30 on D+29.
                                        dt = dt.AddDays(int.Parse(strFeeScale.Trim()) - 1);
                                        dtEndBillingDate = dt.Date;
                                    }

                                    strSql = "update wms_rate set ENDBILLINGDATE=@ENDBILLINGDATE,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate() where gid=@GID";
                                    // Step code -(j+5), so -5 for the first rate row and -6 for
                                    // the second; after the update dt moves one day past the end
                                    // to start the next period.
                                    result = -(j + 5);
                                    // MODIFIEDUSER on wms_rate receives strShowName, while wms and
                                    // wms_in received strUserID.
                                    SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, new SqlParameter[] {
                                        new SqlParameter("@ENDBILLINGDATE", dtEndBillingDate),
                                        new SqlParameter("@MODIFIEDUSER", strShowName ?? ""),
                                        new SqlParameter("@GID", strGID) });

                                    //---计算完期限后，再加一天进入新的计算期限循环
                                    dt = dt.AddDays(1);
                                }
                            }
                        }
                    }

                    //提交事务
                    myTrans.Commit();
                    // 1 is returned only after the commit succeeded.
                    result = 1;
                }
                catch (Exception ex)
                {
                    // Any failure, including an unreadable date or FEESCALE, rolls back the wms,
                    // wms_in and wms_rate changes together and is rethrown to the caller.
                    result = -1;
                    myTrans.Rollback();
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

        #endregion
    }
}
