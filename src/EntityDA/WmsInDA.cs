/*
 * Reads and writes warehouse inbound records in the wms_in table through SqlHelper, and keeps the
 * related fee rows in ch_fee and the per-shipment totals in fee_gain in step with them. Single-row
 * reads copy a fixed column list into a WmsInEntity by position. Inserts and updates fill
 * positional SqlParameter arrays from an entity and splice an optional DODATE clause into a format
 * template. Delete and unlock methods turn a comma-separated GID list into numbered parameters
 * through SplitGids and GetGidParms. Locking a record books fee rows from its ARFEE and APFEE,
 * unlocking deletes them, and both then rebuild the fee_gain totals inside one transaction.
 */
namespace CalbeRo.EntityDA
{
    using CalbeRo.DataAccess;
    using CalbeRo.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;

    /// <summary>
    /// Keeps no per-call state apart from the SQL templates below, which are only read and never
    /// assigned. Every method opens its own connection or transaction from
    /// SqlHelper.ConnectionStringLocalTransaction.
    /// </summary>
    public class WmsInDA
    {
        /// <summary>
        /// Selects one live record by GID; the ISDELETE=0 filter hides soft-deleted rows. GetID
        /// sends this same text inline and reads its columns by position, GID at 0 through LINENUM
        /// at 55. Any change to the column order must be mirrored in those reader indexes.
        /// </summary>
        private const string SQL_SELECT_INFO = "select GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,GOODSPACKACTUAL,GOODSRKSLACTUAL,ISCHANGE,CORPID,MARKETVALUE,BANKVALUE,LINENUM from wms_in where GID=@GID and ISDELETE=0";
        /// <summary>
        /// Same as the GID query but keyed on BSNO, and without the eight columns from
        /// GOODSTHICKNESS through GOODSRKSLACTUAL. Positions from 43 on therefore differ: ISCHANGE
        /// is 43, CORPID 44, MARKETVALUE 45, BANKVALUE 46 and LINENUM 47, and GetByBSNO reads these
        /// shifted indexes.
        /// </summary>
        private const string SQL_SELECT_INFO_BY_BSNO = "select GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,ISCHANGE,CORPID,MARKETVALUE,BANKVALUE,LINENUM from wms_in where BSNO=@BSNO and ISDELETE=0";
        /// <summary>
        /// Removes the row outright instead of setting ISDELETE, so it disappears for every query,
        /// not only for those that filter on ISDELETE=0.
        /// </summary>
        private const string SQL_DELETE_INFO = "DELETE FROM wms_in WHERE GID=@GID";
        /// <summary>
        /// Insert template with two format slots: {0} takes the column name "DODATE," and {1} its
        /// value, either getdate() or a quoted date literal, as InserInfo decides. CREATETIME and
        /// MODIFIEDTIME always come from the server clock, and LOCKTIME and DELETETIME are not
        /// written. The @-names must match the 51 parameters GetInsertParms builds.
        /// </summary>
        private string strSql = "insert into wms_in(GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,{0}STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKUSER,ISDELETE,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,GOODSPACKACTUAL,GOODSRKSLACTUAL,ISCHANGE,CORPID,MARKETVALUE,BANKVALUE,LINENUM)  values(@GID,@ASSOCIATEDNO,@BLNO,@CONTRACTNO,@CNTRNO,@SEALNO,@BSNO,@CLIENTCODE,@CLIENTNAME,{1}@STORAGECODE,@STORAGENAME,@AREACODE,@AREANAME,@GOODSCODE,@GOODSNAME,@GOODSTYPE,@GOODSMODEL,@GOODSSTANDARD,@GOODSPACK,@CHARGEUNIT,@GOODSRKSL,@GOODSSTOCK,@ISLOCK,@LOCKUSER,@ISDELETE,@DELETEUSER,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),@REMARK,@FREESTORAGEPERIOD,@GOODSPACKSTOCK,@GOODSKGS,@CLIENTCODEOLD,@CLIENTNAMEOLD,@KINDPKGS,@ARFEE,@APFEE,@CTNALL,@GOODSTHICKNESS,@GOODSWIDTH,@GOODSLENGTH,@GOODSSLICE,@GOODSGRADE,@STACKLOCATION,@GOODSPACKACTUAL,@GOODSRKSLACTUAL,@ISCHANGE,@CORPID,@MARKETVALUE,@BANKVALUE,@LINENUM)";
        /// <summary>
        /// Update template keyed on GID. Its {0} slot takes either nothing or a DODATE assignment
        /// ending in a comma, so the SET list stays valid before STORAGECODE in both cases.
        /// ASSOCIATEDNO, the lock and delete columns and the creation columns are never set, so an
        /// update keeps their stored values, while MODIFIEDTIME is always reset to the server time.
        /// </summary>
        private string strSqlUpdateInfo = "update wms_in set BLNO=@BLNO,CONTRACTNO=@CONTRACTNO,CNTRNO=@CNTRNO,SEALNO=@SEALNO,BSNO=@BSNO,CLIENTCODE=@CLIENTCODE,CLIENTNAME=@CLIENTNAME,{0}STORAGECODE=@STORAGECODE,STORAGENAME=@STORAGENAME,AREACODE=@AREACODE,AREANAME=@AREANAME,GOODSCODE=@GOODSCODE,GOODSNAME=@GOODSNAME,GOODSTYPE=@GOODSTYPE,GOODSMODEL=@GOODSMODEL,GOODSSTANDARD=@GOODSSTANDARD,GOODSPACK=@GOODSPACK,CHARGEUNIT=@CHARGEUNIT,GOODSRKSL=@GOODSRKSL,GOODSSTOCK=@GOODSSTOCK,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate(),REMARK=@REMARK,FREESTORAGEPERIOD=@FREESTORAGEPERIOD,GOODSPACKSTOCK=@GOODSPACKSTOCK,GOODSKGS=@GOODSKGS,KINDPKGS=@KINDPKGS,ARFEE=@ARFEE,APFEE=@APFEE,CTNALL=@CTNALL,CORPID=@CORPID,MARKETVALUE=@MARKETVALUE,BANKVALUE=@BANKVALUE,ISCHANGE=@ISCHANGE,LINENUM=@LINENUM where GID=@GID";

        /// <summary>
        /// Runs the caller's text unchanged as a single text command and returns every result set
        /// in a DataSet. No parameters or filters are added here, so the caller supplies the
        /// complete SQL.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// Asks the proc_getgoodspack stored procedure whether the piece count entered for a record
        /// fits the shipment total, and turns its string answer into a message for the user.
        /// Associated number, bill number, GID, client name (up to 20 characters) and the entered
        /// count are passed as parameters. An empty return means there is nothing to report.
        /// </summary>
        public string GetGOODSPACK(string strAssociatedno, string strBlno, string strGid, string strGOODSPACK, string hd_comboCLIENTNAME)
        {
            string message = "";
            // @strGOODSPACK is typed Decimal but receives a string, so ADO.NET converts it when
            // the command is sent. A value that cannot be read as a number therefore fails at
            // execution time, not at this assignment.
            SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@strAssociatedno", SqlDbType.VarChar, 100), new SqlParameter("@strBlno", SqlDbType.VarChar, 30), new SqlParameter("@strGid", SqlDbType.VarChar, 100), new SqlParameter("@clientname", SqlDbType.VarChar, 20), new SqlParameter("@strGOODSPACK", SqlDbType.Decimal) };
            commandParameters[0].Value = strAssociatedno;
            commandParameters[1].Value = strBlno;
            commandParameters[2].Value = strGid;
            commandParameters[3].Value = hd_comboCLIENTNAME;
            commandParameters[4].Value = strGOODSPACK;
            // The connection is handed to the helper and disposed when the block ends. The
            // procedure's string result has already been read by then.
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                string procResult = SqlHelper.ExecuteSqlStoredProcedureReturnString(connection, "proc_getgoodspack", commandParameters);
                // Both "error" and "0" from the procedure produce the same empty message as a
                // blank answer, so the caller gets no text in any of these three cases.
                if (procResult == "error")
                {
                    return (message = "");
                }
                if (procResult == "0")
                {
                    return (message = "");
                }
                message = "";
                // Only a non-blank answer builds the message, and Substring(1) drops its first
                // character before inserting the rest. For an answer of "#120" the user sees 120.
                // The text says the piece count exceeds this shipment's total piece count and asks
                // for re-entry.
                if (procResult.Trim() != "")
                {
                    message = "件数超出此票货物总件数：" + procResult.Substring(1) + "，请重新录入！";
                }
            }
            return message.Trim();
        }

        public string GetGOODSRKSL(string strAssociatedno, string strBlno, string strGid, string strGOODSRKSL, string hd_comboCLIENTNAME)
        {
            string message = "";
            SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@strAssociatedno", SqlDbType.VarChar, 100), new SqlParameter("@strBlno", SqlDbType.VarChar, 30), new SqlParameter("@strGid", SqlDbType.VarChar, 100), new SqlParameter("@clientname", SqlDbType.VarChar, 20), new SqlParameter("@strGOODSRKSL", SqlDbType.Decimal) };
            commandParameters[0].Value = strAssociatedno;
            commandParameters[1].Value = strBlno;
            commandParameters[2].Value = strGid;
            commandParameters[3].Value = hd_comboCLIENTNAME;
            commandParameters[4].Value = strGOODSRKSL;
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                string procResult = SqlHelper.ExecuteSqlStoredProcedureReturnString(connection, "proc_getgoodsrksl", commandParameters);
                if (procResult == "error")
                {
                    return (message = "");
                }
                if (procResult == "0")
                {
                    return (message = "");
                }
                message = "";
                if (procResult.Trim() != "")
                {
                    // As in the piece-count check, the first character of the procedure's answer
                    // is cut off, so "#35.5" appears as 35.5.
                    message = "重量超出此票货物总重：" + procResult.Substring(1) + "，请重新录入！";
                }
            }
            return message.Trim();
        }

        /// <summary>
        /// Loads one live record by GID into a new WmsInEntity, reading each column at its fixed
        /// position in the select list. Once the reader has opened, it never returns null. When no
        /// row matches, the caller gets an entity whose properties all hold their defaults, so
        /// callers must test a field such as GID to detect a miss.
        /// </summary>
        public WmsInEntity GetID(string strGID)
        {
            WmsInEntity newEntity = null;
            // @GID is VarChar(100), so at most 100 characters of the id are sent for matching.
            SqlParameter parameter = new SqlParameter("@GID", SqlDbType.VarChar, 100) {
                Value = strGID
            };
            // The reader is opened before the try block, so a failure while opening leaves the
            // method with nothing to dispose. From here on, the finally block is responsible for
            // releasing it.
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "select GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,GOODSPACKACTUAL,GOODSRKSLACTUAL,ISCHANGE,CORPID,MARKETVALUE,BANKVALUE,LINENUM from wms_in where GID=@GID and ISDELETE=0", new SqlParameter[] { parameter });
            try
            {
                newEntity = new WmsInEntity();
                // A GID is expected to match one row. If several came back, each would be copied
                // onto the same entity in turn, and a NULL column in a later row would leave the
                // earlier row's value in place.
                while (reader.Read())
                {
                    // Each column is copied only when it is not NULL, because the typed getters
                    // throw on DBNull. A NULL column therefore leaves the property at its default.
                    if (!reader.IsDBNull(0))
                    {
                        newEntity.GID = reader.GetString(0);
                    }
                    if (!reader.IsDBNull(1))
                    {
                        newEntity.ASSOCIATEDNO = reader.GetString(1);
                    }
                    if (!reader.IsDBNull(2))
                    {
                        newEntity.BLNO = reader.GetString(2);
                    }
                    if (!reader.IsDBNull(3))
                    {
                        newEntity.CONTRACTNO = reader.GetString(3);
                    }
                    if (!reader.IsDBNull(4))
                    {
                        newEntity.CNTRNO = reader.GetString(4);
                    }
                    if (!reader.IsDBNull(5))
                    {
                        newEntity.SEALNO = reader.GetString(5);
                    }
                    if (!reader.IsDBNull(6))
                    {
                        newEntity.BSNO = reader.GetString(6);
                    }
                    if (!reader.IsDBNull(7))
                    {
                        newEntity.CLIENTCODE = reader.GetString(7);
                    }
                    if (!reader.IsDBNull(8))
                    {
                        newEntity.CLIENTNAME = reader.GetString(8);
                    }
                    if (!reader.IsDBNull(9))
                    {
                        // When DODATE is NULL the property keeps the entity's default. The save
                        // methods detect an unset date by looking for "0001" in its text.
                        newEntity.DODATE = reader.GetDateTime(9);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        newEntity.STORAGECODE = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        newEntity.STORAGENAME = reader.GetString(11);
                    }
                    if (!reader.IsDBNull(12))
                    {
                        newEntity.AREACODE = reader.GetString(12);
                    }
                    if (!reader.IsDBNull(13))
                    {
                        newEntity.AREANAME = reader.GetString(13);
                    }
                    if (!reader.IsDBNull(14))
                    {
                        newEntity.GOODSCODE = reader.GetString(14);
                    }
                    if (!reader.IsDBNull(15))
                    {
                        newEntity.GOODSNAME = reader.GetString(15);
                    }
                    // The hexadecimal literals are plain column positions: 0x10 is 16 (GOODSTYPE),
                    // and they run up to 0x37, which is 55 (LINENUM), mixed with decimal literals
                    // such as 20, 30, 40 and 50.
                    if (!reader.IsDBNull(0x10))
                    {
                        newEntity.GOODSTYPE = reader.GetString(0x10);
                    }
                    if (!reader.IsDBNull(0x11))
                    {
                        newEntity.GOODSMODEL = reader.GetString(0x11);
                    }
                    if (!reader.IsDBNull(0x12))
                    {
                        newEntity.GOODSSTANDARD = reader.GetString(0x12);
                    }
                    if (!reader.IsDBNull(0x13))
                    {
                        // GOODSPACK, GOODSRKSL and GOODSSTOCK are read with GetDecimal, which
                        // needs a SQL decimal or numeric column. A float column would raise
                        // InvalidCastException here.
                        newEntity.GOODSPACK = reader.GetDecimal(0x13);
                    }
                    if (!reader.IsDBNull(20))
                    {
                        newEntity.CHARGEUNIT = reader.GetString(20);
                    }
                    if (!reader.IsDBNull(0x15))
                    {
                        newEntity.GOODSRKSL = reader.GetDecimal(0x15);
                    }
                    if (!reader.IsDBNull(0x16))
                    {
                        newEntity.GOODSSTOCK = reader.GetDecimal(0x16);
                    }
                    if (!reader.IsDBNull(0x17))
                    {
                        // ISLOCK, ISDELETE and ISCHANGE are bit columns read through GetBoolean.
                        newEntity.ISLOCK = reader.GetBoolean(0x17);
                    }
                    if (!reader.IsDBNull(0x18))
                    {
                        newEntity.LOCKTIME = reader.GetDateTime(0x18);
                    }
                    if (!reader.IsDBNull(0x19))
                    {
                        newEntity.LOCKUSER = reader.GetString(0x19);
                    }
                    if (!reader.IsDBNull(0x1a))
                    {
                        newEntity.ISDELETE = reader.GetBoolean(0x1a);
                    }
                    if (!reader.IsDBNull(0x1b))
                    {
                        newEntity.DELETETIME = reader.GetDateTime(0x1b);
                    }
                    if (!reader.IsDBNull(0x1c))
                    {
                        newEntity.DELETEUSER = reader.GetString(0x1c);
                    }
                    if (!reader.IsDBNull(0x1d))
                    {
                        newEntity.CREATEUSER = reader.GetString(0x1d);
                    }
                    if (!reader.IsDBNull(30))
                    {
                        newEntity.CREATETIME = reader.GetDateTime(30);
                    }
                    if (!reader.IsDBNull(0x1f))
                    {
                        newEntity.MODIFIEDUSER = reader.GetString(0x1f);
                    }
                    if (!reader.IsDBNull(0x20))
                    {
                        newEntity.MODIFIEDTIME = reader.GetDateTime(0x20);
                    }
                    if (!reader.IsDBNull(0x21))
                    {
                        newEntity.REMARK = reader.GetString(0x21);
                    }
                    if (!reader.IsDBNull(0x22))
                    {
                        // FREESTORAGEPERIOD and LINENUM are read with GetInt32, so they must be
                        // int columns. A smallint or bigint column would fail the cast.
                        newEntity.FREESTORAGEPERIOD = reader.GetInt32(0x22);
                    }
                    if (!reader.IsDBNull(0x23))
                    {
                        newEntity.GOODSPACKSTOCK = reader.GetDecimal(0x23);
                    }
                    if (!reader.IsDBNull(0x24))
                    {
                        newEntity.GOODSKGS = reader.GetDecimal(0x24);
                    }
                    if (!reader.IsDBNull(0x25))
                    {
                        newEntity.CLIENTCODEOLD = reader.GetString(0x25);
                    }
                    if (!reader.IsDBNull(0x26))
                    {
                        newEntity.CLIENTNAMEOLD = reader.GetString(0x26);
                    }
                    if (!reader.IsDBNull(0x27))
                    {
                        newEntity.KINDPKGS = reader.GetString(0x27);
                    }
                    if (!reader.IsDBNull(40))
                    {
                        newEntity.ARFEE = reader.GetDecimal(40);
                    }
                    if (!reader.IsDBNull(0x29))
                    {
                        newEntity.APFEE = reader.GetDecimal(0x29);
                    }
                    if (!reader.IsDBNull(0x2a))
                    {
                        newEntity.CTNALL = reader.GetString(0x2a);
                    }
                    if (!reader.IsDBNull(0x2b))
                    {
                        newEntity.GOODSTHICKNESS = reader.GetDecimal(0x2b);
                    }
                    if (!reader.IsDBNull(0x2c))
                    {
                        newEntity.GOODSWIDTH = reader.GetDecimal(0x2c);
                    }
                    if (!reader.IsDBNull(0x2d))
                    {
                        newEntity.GOODSLENGTH = reader.GetDecimal(0x2d);
                    }
                    if (!reader.IsDBNull(0x2e))
                    {
                        newEntity.GOODSSLICE = reader.GetDecimal(0x2e);
                    }
                    if (!reader.IsDBNull(0x2f))
                    {
                        newEntity.GOODSGRADE = reader.GetString(0x2f);
                    }
                    if (!reader.IsDBNull(0x30))
                    {
                        newEntity.STACKLOCATION = reader.GetString(0x30);
                    }
                    if (!reader.IsDBNull(0x31))
                    {
                        newEntity.GOODSPACKACTUAL = reader.GetDecimal(0x31);
                    }
                    if (!reader.IsDBNull(50))
                    {
                        newEntity.GOODSRKSLACTUAL = reader.GetDecimal(50);
                    }
                    if (!reader.IsDBNull(0x33))
                    {
                        newEntity.ISCHANGE = reader.GetBoolean(0x33);
                    }
                    if (!reader.IsDBNull(0x34))
                    {
                        newEntity.CORPID = reader.GetString(0x34);
                    }
                    if (!reader.IsDBNull(0x35))
                    {
                        newEntity.MARKETVALUE = reader.GetDecimal(0x35);
                    }
                    if (!reader.IsDBNull(0x36))
                    {
                        newEntity.BANKVALUE = reader.GetDecimal(0x36);
                    }
                    if (!reader.IsDBNull(0x37))
                    {
                        newEntity.LINENUM = reader.GetInt32(0x37);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                // Runs on both the normal path and the rethrow path, so the reader is released
                // before the method exits either way.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
            // A miss yields an entity with default values, not null.
            return newEntity;
        }

        /// <summary>
        /// Loads a live record by BSNO with the same per-column NULL handling as GetID, but against
        /// the shorter column list, so from position 43 the indexes name different columns than in
        /// GetID. The thickness, width, length, slice, grade, stack location and actual-quantity
        /// properties are never filled here and keep their defaults. When several live rows share
        /// the BSNO, all are read into the one entity in turn, so the last row's non-NULL values
        /// win.
        /// </summary>
        public WmsInEntity GetByBSNO(string strBSNO)
        {
            WmsInEntity newEntity = null;
            SqlParameter parameter = new SqlParameter("@BSNO", SqlDbType.VarChar, 100) {
                Value = strBSNO
            };
            SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "select GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,ISCHANGE,CORPID,MARKETVALUE,BANKVALUE,LINENUM from wms_in where BSNO=@BSNO and ISDELETE=0", new SqlParameter[] { parameter });
            try
            {
                newEntity = new WmsInEntity();
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        newEntity.GID = reader.GetString(0);
                    }
                    if (!reader.IsDBNull(1))
                    {
                        newEntity.ASSOCIATEDNO = reader.GetString(1);
                    }
                    if (!reader.IsDBNull(2))
                    {
                        newEntity.BLNO = reader.GetString(2);
                    }
                    if (!reader.IsDBNull(3))
                    {
                        newEntity.CONTRACTNO = reader.GetString(3);
                    }
                    if (!reader.IsDBNull(4))
                    {
                        newEntity.CNTRNO = reader.GetString(4);
                    }
                    if (!reader.IsDBNull(5))
                    {
                        newEntity.SEALNO = reader.GetString(5);
                    }
                    if (!reader.IsDBNull(6))
                    {
                        newEntity.BSNO = reader.GetString(6);
                    }
                    if (!reader.IsDBNull(7))
                    {
                        newEntity.CLIENTCODE = reader.GetString(7);
                    }
                    if (!reader.IsDBNull(8))
                    {
                        newEntity.CLIENTNAME = reader.GetString(8);
                    }
                    if (!reader.IsDBNull(9))
                    {
                        newEntity.DODATE = reader.GetDateTime(9);
                    }
                    if (!reader.IsDBNull(10))
                    {
                        newEntity.STORAGECODE = reader.GetString(10);
                    }
                    if (!reader.IsDBNull(11))
                    {
                        newEntity.STORAGENAME = reader.GetString(11);
                    }
                    if (!reader.IsDBNull(12))
                    {
                        newEntity.AREACODE = reader.GetString(12);
                    }
                    if (!reader.IsDBNull(13))
                    {
                        newEntity.AREANAME = reader.GetString(13);
                    }
                    if (!reader.IsDBNull(14))
                    {
                        newEntity.GOODSCODE = reader.GetString(14);
                    }
                    if (!reader.IsDBNull(15))
                    {
                        newEntity.GOODSNAME = reader.GetString(15);
                    }
                    if (!reader.IsDBNull(0x10))
                    {
                        newEntity.GOODSTYPE = reader.GetString(0x10);
                    }
                    if (!reader.IsDBNull(0x11))
                    {
                        newEntity.GOODSMODEL = reader.GetString(0x11);
                    }
                    if (!reader.IsDBNull(0x12))
                    {
                        newEntity.GOODSSTANDARD = reader.GetString(0x12);
                    }
                    if (!reader.IsDBNull(0x13))
                    {
                        newEntity.GOODSPACK = reader.GetDecimal(0x13);
                    }
                    if (!reader.IsDBNull(20))
                    {
                        newEntity.CHARGEUNIT = reader.GetString(20);
                    }
                    if (!reader.IsDBNull(0x15))
                    {
                        newEntity.GOODSRKSL = reader.GetDecimal(0x15);
                    }
                    if (!reader.IsDBNull(0x16))
                    {
                        newEntity.GOODSSTOCK = reader.GetDecimal(0x16);
                    }
                    if (!reader.IsDBNull(0x17))
                    {
                        newEntity.ISLOCK = reader.GetBoolean(0x17);
                    }
                    if (!reader.IsDBNull(0x18))
                    {
                        newEntity.LOCKTIME = reader.GetDateTime(0x18);
                    }
                    if (!reader.IsDBNull(0x19))
                    {
                        newEntity.LOCKUSER = reader.GetString(0x19);
                    }
                    if (!reader.IsDBNull(0x1a))
                    {
                        newEntity.ISDELETE = reader.GetBoolean(0x1a);
                    }
                    if (!reader.IsDBNull(0x1b))
                    {
                        newEntity.DELETETIME = reader.GetDateTime(0x1b);
                    }
                    if (!reader.IsDBNull(0x1c))
                    {
                        newEntity.DELETEUSER = reader.GetString(0x1c);
                    }
                    if (!reader.IsDBNull(0x1d))
                    {
                        newEntity.CREATEUSER = reader.GetString(0x1d);
                    }
                    if (!reader.IsDBNull(30))
                    {
                        newEntity.CREATETIME = reader.GetDateTime(30);
                    }
                    if (!reader.IsDBNull(0x1f))
                    {
                        newEntity.MODIFIEDUSER = reader.GetString(0x1f);
                    }
                    if (!reader.IsDBNull(0x20))
                    {
                        newEntity.MODIFIEDTIME = reader.GetDateTime(0x20);
                    }
                    if (!reader.IsDBNull(0x21))
                    {
                        newEntity.REMARK = reader.GetString(0x21);
                    }
                    if (!reader.IsDBNull(0x22))
                    {
                        newEntity.FREESTORAGEPERIOD = reader.GetInt32(0x22);
                    }
                    if (!reader.IsDBNull(0x23))
                    {
                        newEntity.GOODSPACKSTOCK = reader.GetDecimal(0x23);
                    }
                    if (!reader.IsDBNull(0x24))
                    {
                        newEntity.GOODSKGS = reader.GetDecimal(0x24);
                    }
                    if (!reader.IsDBNull(0x25))
                    {
                        newEntity.CLIENTCODEOLD = reader.GetString(0x25);
                    }
                    if (!reader.IsDBNull(0x26))
                    {
                        newEntity.CLIENTNAMEOLD = reader.GetString(0x26);
                    }
                    if (!reader.IsDBNull(0x27))
                    {
                        newEntity.KINDPKGS = reader.GetString(0x27);
                    }
                    if (!reader.IsDBNull(40))
                    {
                        newEntity.ARFEE = reader.GetDecimal(40);
                    }
                    if (!reader.IsDBNull(0x29))
                    {
                        newEntity.APFEE = reader.GetDecimal(0x29);
                    }
                    if (!reader.IsDBNull(0x2a))
                    {
                        newEntity.CTNALL = reader.GetString(0x2a);
                    }
                    // Index 43 here is ISCHANGE, not GOODSTHICKNESS as in GetID, because the eight
                    // dimension columns are absent from this select. Copying GetID's indexes here
                    // would read the wrong column or fail the cast.
                    if (!reader.IsDBNull(0x2b))
                    {
                        newEntity.ISCHANGE = reader.GetBoolean(0x2b);
                    }
                    if (!reader.IsDBNull(0x2c))
                    {
                        newEntity.CORPID = reader.GetString(0x2c);
                    }
                    if (!reader.IsDBNull(0x2d))
                    {
                        newEntity.MARKETVALUE = reader.GetDecimal(0x2d);
                    }
                    if (!reader.IsDBNull(0x2e))
                    {
                        newEntity.BANKVALUE = reader.GetDecimal(0x2e);
                    }
                    if (!reader.IsDBNull(0x2f))
                    {
                        // LINENUM sits at 47, the last column of this shorter list.
                        newEntity.LINENUM = reader.GetInt32(0x2f);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
            // A BSNO with no live row returns an entity holding default values, never null.
            return newEntity;
        }

        /// <summary>
        /// Looks up the FEESCALE rate for a client name, goods name and date in wms_rate and
        /// returns it as text. When no rate period covers that date, it returns "0".
        /// </summary>
        public string GetStrSQL(string strCLIENTNAME, string strGOODSNAME, string strDODATE, string strUserID)
        {
            string str = "0";
            // Values are spliced into the SQL text with single quotes doubled, and null arguments
            // become empty strings. STARTTIME and ENDTIME are rendered by style 20 as yyyy-mm-dd
            // text. The passed date is already a string literal, so the conversion only keeps its
            // first ten characters, and it must arrive in yyyy-mm-dd form for the text comparison
            // to work. Both end days of the period are included.
            string strSQL = "select FEESCALE from wms_rate where CUSTOMERNAME='" + (strCLIENTNAME ?? "").Replace("'", "''") + "' and GOODSNAME='" + (strGOODSNAME ?? "").Replace("'", "''") + "' and convert(char(10),STARTTIME,20)<=convert(char(10),'" + (strDODATE ?? "").Replace("'", "''") + "',20) and convert(char(10),'" + (strDODATE ?? "").Replace("'", "''") + "',20)<=convert(char(10),ENDTIME,20)";
            DataSet set = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            // Only the first matching row is used. With overlapping rate periods, which row comes
            // first is left to SQL Server, since the query has no ORDER BY.
            if ((set != null) && (set.Tables[0].Rows.Count > 0))
            {
                // FEESCALE goes through ToString, so a NULL rate comes back as an empty string
                // rather than "0".
                str = set.Tables[0].Rows[0]["FEESCALE"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Physically deletes every wms_in row whose GID is in the comma-separated list, passing
        /// each GID as its own parameter. It returns an empty string on success and a fixed error
        /// message on any exception, so callers check for a non-empty result instead of catching.
        /// Only wms_in is touched, and ISLOCK is not consulted.
        /// </summary>
        public string GetWmsDel(string strSel, string strUserID)
        {
            string str = "";
            string inClause;
            SqlParameter[] parms = GetGidParms(SplitGids(strSel), out inClause);
            // An empty list yields in(NULL), which matches no row, so nothing is deleted and
            // success is reported.
            string strSql = "delete from wms_in where gid in(" + inClause + ")";
            try
            {
                using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
                {
                    SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql, parms);
                }
            }
            catch (Exception)
            {
                // Any failure, including a connection error, is turned into this message saying
                // the delete on the inbound table failed; the exception itself is dropped.
                return (str = "入库信息表wms删除操作出错！");
            }
            return str;
        }

        /// <summary>
        /// Turns a comma-separated GID list into clean values. Empty pieces are skipped, and each
        /// piece is stripped of surrounding spaces, then single quotes, then spaces again inside
        /// those quotes. For example, " 'a1', b2 ,, ' c3 ' " gives a1, b2 and c3, so callers may
        /// pass the list bare or already quoted for SQL. A null input yields an empty list, and
        /// duplicates are kept.
        /// </summary>
        private static List<string> SplitGids(string gids)
        {
            List<string> list = new List<string>();
            foreach (string part in (gids ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string gid = part.Trim().Trim('\'').Trim();
                if (gid.Length > 0)
                {
                    list.Add(gid);
                }
            }
            return list;
        }

        private static SqlParameter[] GetGidParms(List<string> gids, out string inClause)
        {
            SqlParameter[] parms = new SqlParameter[gids.Count];
            string[] names = new string[gids.Count];
            for (int i = 0; i < gids.Count; i++)
            {
                names[i] = "@gid" + i;
                parms[i] = new SqlParameter(names[i], SqlDbType.VarChar, 100) { Value = gids[i] };
            }
            inClause = (gids.Count == 0) ? "NULL" : string.Join(",", names);
            return parms;
        }

        /// <summary>
        /// Performs the same deletion as GetWmsDel. Only the casing of GID in the SQL and the table
        /// name quoted in the error message differ.
        /// </summary>
        public string GetWmsInDel(string strSel, string strUserID)
        {
            string str = "";
            string inClause;
            SqlParameter[] parms = GetGidParms(SplitGids(strSel), out inClause);
            string strSql = "delete from wms_in where GID in(" + inClause + ")";
            try
            {
                using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
                {
                    SqlHelper.ExecuteNonQuery(connection, CommandType.Text, strSql, parms);
                }
            }
            catch (Exception)
            {
                return (str = "入库信息表wms_in删除操作出错！");
            }
            return str;
        }

        /// <summary>
        /// Inserts one wms_in row from the entity. It returns 1 when the server reports at least
        /// one affected row and -1 otherwise, and database exceptions reach the caller uncaught.
        /// Values go by index into the array from GetInsertParms, so the assignments below must
        /// follow that array's order exactly.
        /// </summary>
        public int InserInfo(WmsInEntity infoEntity)
        {
            int num = 0;
            SqlParameter[] insertParms = this.GetInsertParms();
            // DODATE has no parameter, so from STORAGECODE at index 9 onward each index is one
            // lower than that column's place in the insert column list.
            insertParms[0].Value = infoEntity.GID;
            // Entity values are assigned as they are. ADO.NET treats a parameter whose Value is a
            // null reference as not supplied, so string properties need a value before the insert
            // runs.
            insertParms[1].Value = infoEntity.ASSOCIATEDNO;
            insertParms[2].Value = infoEntity.BLNO;
            insertParms[3].Value = infoEntity.CONTRACTNO;
            insertParms[4].Value = infoEntity.CNTRNO;
            insertParms[5].Value = infoEntity.SEALNO;
            insertParms[6].Value = infoEntity.BSNO;
            insertParms[7].Value = infoEntity.CLIENTCODE;
            insertParms[8].Value = infoEntity.CLIENTNAME;
            insertParms[9].Value = infoEntity.STORAGECODE;
            insertParms[10].Value = infoEntity.STORAGENAME;
            insertParms[11].Value = infoEntity.AREACODE;
            insertParms[12].Value = infoEntity.AREANAME;
            insertParms[13].Value = infoEntity.GOODSCODE;
            insertParms[14].Value = infoEntity.GOODSNAME;
            insertParms[15].Value = infoEntity.GOODSTYPE;
            insertParms[0x10].Value = infoEntity.GOODSMODEL;
            insertParms[0x11].Value = infoEntity.GOODSSTANDARD;
            insertParms[0x12].Value = infoEntity.GOODSPACK;
            insertParms[0x13].Value = infoEntity.CHARGEUNIT;
            insertParms[20].Value = infoEntity.GOODSRKSL;
            insertParms[0x15].Value = infoEntity.GOODSSTOCK;
            insertParms[0x16].Value = infoEntity.ISLOCK;
            insertParms[0x17].Value = infoEntity.LOCKUSER;
            insertParms[0x18].Value = infoEntity.ISDELETE;
            insertParms[0x19].Value = infoEntity.DELETEUSER;
            insertParms[0x1a].Value = infoEntity.CREATEUSER;
            insertParms[0x1b].Value = infoEntity.MODIFIEDUSER;
            insertParms[0x1c].Value = infoEntity.REMARK;
            insertParms[0x1d].Value = infoEntity.FREESTORAGEPERIOD;
            insertParms[30].Value = infoEntity.GOODSPACKSTOCK;
            insertParms[0x1f].Value = infoEntity.GOODSKGS;
            insertParms[0x20].Value = infoEntity.CLIENTCODEOLD;
            insertParms[0x21].Value = infoEntity.CLIENTNAMEOLD;
            insertParms[0x22].Value = infoEntity.KINDPKGS;
            insertParms[0x23].Value = infoEntity.ARFEE;
            insertParms[0x24].Value = infoEntity.APFEE;
            insertParms[0x25].Value = infoEntity.CTNALL;
            insertParms[0x26].Value = infoEntity.GOODSTHICKNESS;
            insertParms[0x27].Value = infoEntity.GOODSWIDTH;
            insertParms[40].Value = infoEntity.GOODSLENGTH;
            insertParms[0x29].Value = infoEntity.GOODSSLICE;
            insertParms[0x2a].Value = infoEntity.GOODSGRADE;
            insertParms[0x2b].Value = infoEntity.STACKLOCATION;
            insertParms[0x2c].Value = infoEntity.GOODSPACKACTUAL;
            insertParms[0x2d].Value = infoEntity.GOODSRKSLACTUAL;
            insertParms[0x2e].Value = infoEntity.ISCHANGE;
            insertParms[0x2f].Value = infoEntity.CORPID;
            insertParms[0x30].Value = infoEntity.MARKETVALUE;
            insertParms[0x31].Value = infoEntity.BANKVALUE;
            insertParms[50].Value = infoEntity.LINENUM;
            // An unset date is recognised by its text: a DateTime at its default prints with year
            // 0001, and the insert then uses getdate(). Any other date is written as a quoted
            // DateTime.ToString() literal, whose format follows the current culture and must be
            // one SQL Server can parse.
            string str = (infoEntity.DODATE.ToString().IndexOf("0001") > -1) ? "getdate()," : ("'" + infoEntity.DODATE.ToString() + "',");
            string str2 = "DODATE,";
            // Fills both slots, giving "...CLIENTNAME,DODATE,STORAGECODE..." in the column list
            // and "...@CLIENTNAME,getdate(),@STORAGECODE..." or the quoted date in the values.
            string sql = string.Format(this.strSql, str2, str);
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int num2 = SqlHelper.ExecuteNonQuery(connection, CommandType.Text, sql, insertParms);
                if (num2 > 0)
                {
                    num = 1;
                    return num;
                }
                return (num = -1);
            }
        }

        /// <summary>
        /// Creates a fresh array of the 51 insert parameters in the exact order InserInfo fills
        /// them, so values never carry over between calls. The declared sizes limit how much text
        /// is sent: BLNO 30, SEALNO 12, CLIENTNAME 20, REMARK 1024 (0x400), and the user and CORPID
        /// columns 36 (0x24).
        /// </summary>
        private SqlParameter[] GetInsertParms()
        {
            SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@GID", SqlDbType.VarChar, 100), new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100), new SqlParameter("@BLNO", SqlDbType.VarChar, 30), new SqlParameter("@CONTRACTNO", SqlDbType.VarChar, 100), new SqlParameter("@CNTRNO", SqlDbType.VarChar, 30), new SqlParameter("@SEALNO", SqlDbType.VarChar, 12), new SqlParameter("@BSNO", SqlDbType.VarChar, 100), new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 20), new SqlParameter("@STORAGECODE", SqlDbType.VarChar, 50), new SqlParameter("@STORAGENAME", SqlDbType.VarChar, 100), new SqlParameter("@AREACODE", SqlDbType.VarChar, 50), new SqlParameter("@AREANAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSCODE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSNAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSTYPE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSMODEL", SqlDbType.VarChar, 100), new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar, 100), new SqlParameter("@GOODSPACK", SqlDbType.Decimal), 
                new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar, 10), new SqlParameter("@GOODSRKSL", SqlDbType.Decimal), new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal), new SqlParameter("@ISLOCK", SqlDbType.Bit), new SqlParameter("@LOCKUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@ISDELETE", SqlDbType.Bit), new SqlParameter("@DELETEUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@CREATEUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@REMARK", SqlDbType.VarChar, 0x400), new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int), new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal), new SqlParameter("@GOODSKGS", SqlDbType.Decimal), new SqlParameter("@CLIENTCODEOLD", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAMEOLD", SqlDbType.VarChar, 20), 
                new SqlParameter("@KINDPKGS", SqlDbType.VarChar, 20), new SqlParameter("@ARFEE", SqlDbType.Decimal), new SqlParameter("@APFEE", SqlDbType.Decimal), new SqlParameter("@CTNALL", SqlDbType.VarChar, 10), 
                new SqlParameter("@GOODSTHICKNESS", SqlDbType.Decimal, 9), new SqlParameter("@GOODSWIDTH", SqlDbType.Decimal, 9), new SqlParameter("@GOODSLENGTH", SqlDbType.Decimal, 9), new SqlParameter("@GOODSSLICE", SqlDbType.Decimal, 9), new SqlParameter("@GOODSGRADE", SqlDbType.VarChar, 50), new SqlParameter("@STACKLOCATION", SqlDbType.VarChar, 50), new SqlParameter("@GOODSPACKACTUAL", SqlDbType.Decimal, 9), new SqlParameter("@GOODSRKSLACTUAL", SqlDbType.Decimal, 9), new SqlParameter("@ISCHANGE", SqlDbType.Bit), new SqlParameter("@CORPID", SqlDbType.VarChar, 0x24), new SqlParameter("@MARKETVALUE", SqlDbType.Decimal, 9), new SqlParameter("@BANKVALUE", SqlDbType.Decimal, 9), new SqlParameter("@LINENUM", SqlDbType.Int) };
            return commandParameters;
        }

        /// <summary>
        /// Subtracts an outgoing quantity and package count from the stock of every wms_in row with
        /// the given BSNO, doing the arithmetic in the UPDATE itself against the stored values. For
        /// GOODSSTOCK 100 and GOODSPACKSTOCK 10, outnum 30 and outpacknum 2 leave 70 and 8. A NULL
        /// stock stays NULL, and an amount larger than the stock gives a negative result. The WHERE
        /// clause has no ISDELETE test. It returns true when at least one row changed.
        /// </summary>
        public bool Update(decimal outnum, decimal outpacknum, string inbsno)
        {
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("update wms_in set ");
                builder.Append(" GOODSSTOCK=GOODSSTOCK-@GOODSSTOCK, ");
                builder.Append(" GOODSPACKSTOCK=GOODSPACKSTOCK-@GOODSPACKPFSL ");
                builder.Append(" where BSNO=@BSNO ");
                // @GOODSPACKPFSL carries the package count. It is bound by name in the SQL above,
                // so only the two spellings must agree.
                SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal), new SqlParameter("@GOODSPACKPFSL", SqlDbType.Decimal), new SqlParameter("@BSNO", SqlDbType.VarChar, 100) };
                commandParameters[0].Value = outnum;
                commandParameters[1].Value = outpacknum;
                commandParameters[2].Value = inbsno;
                if (SqlHelper.ExecuteNonQuery(connection, CommandType.Text, builder.ToString(), commandParameters) > 0)
                {
                    return true;
                }
                return false;
            }
        }

        private SqlParameter[] GetUpdateParms()
        {
            SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@GID", SqlDbType.VarChar, 100), new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100), new SqlParameter("@BLNO", SqlDbType.VarChar, 30), new SqlParameter("@CONTRACTNO", SqlDbType.VarChar, 100), new SqlParameter("@CNTRNO", SqlDbType.VarChar, 30), new SqlParameter("@SEALNO", SqlDbType.VarChar, 12), new SqlParameter("@BSNO", SqlDbType.VarChar, 100), new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 20), new SqlParameter("@STORAGECODE", SqlDbType.VarChar, 50), new SqlParameter("@STORAGENAME", SqlDbType.VarChar, 100), new SqlParameter("@AREACODE", SqlDbType.VarChar, 50), new SqlParameter("@AREANAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSCODE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSNAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSTYPE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSMODEL", SqlDbType.VarChar, 100), new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar, 100), new SqlParameter("@GOODSPACK", SqlDbType.Decimal), 
                new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar, 10), new SqlParameter("@GOODSRKSL", SqlDbType.Decimal), new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal), new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@REMARK", SqlDbType.VarChar, 0x400), new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int), new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal), new SqlParameter("@GOODSKGS", SqlDbType.Decimal), new SqlParameter("@KINDPKGS", SqlDbType.VarChar, 20), new SqlParameter("@ARFEE", SqlDbType.Decimal), new SqlParameter("@APFEE", SqlDbType.Decimal), new SqlParameter("@CTNALL", SqlDbType.VarChar, 10), 
                new SqlParameter("@CORPID", SqlDbType.VarChar, 0x24), new SqlParameter("@MARKETVALUE", SqlDbType.Decimal, 9), new SqlParameter("@BANKVALUE", SqlDbType.Decimal, 9), new SqlParameter("@ISCHANGE", SqlDbType.Bit), new SqlParameter("@LINENUM", SqlDbType.Int) };
            return commandParameters;
        }

        /// <summary>
        /// Writes a batch of edited rows inside a single transaction, one UPDATE per entity keyed
        /// on GID, so either every row is updated or none is. On success it commits and returns 1;
        /// on any exception it rolls back and rethrows. An empty list commits an empty transaction
        /// and still returns 1. Unlike UpdateInfo, this statement also writes the dimension, grade,
        /// stack location and actual-quantity columns, but it leaves CORPID and ISCHANGE alone.
        /// </summary>
        public int UpdateFromGrid(List<WmsInEntity> WmsInEntities)
        {
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (WmsInEntity entity in WmsInEntities)
                    {
                        // The template is declared inside the loop so that string.Format fills a
                        // fresh copy for each entity. Formatting one shared variable would leave
                        // no {0} after the first pass, and the first entity's DODATE clause would
                        // be carried into every later row.
                        string strSql = "update wms_in set BLNO=@BLNO,CONTRACTNO=@CONTRACTNO,CNTRNO=@CNTRNO,SEALNO=@SEALNO,BSNO=@BSNO,CLIENTCODE=@CLIENTCODE,CLIENTNAME=@CLIENTNAME,{0}STORAGECODE=@STORAGECODE,STORAGENAME=@STORAGENAME,AREACODE=@AREACODE,AREANAME=@AREANAME,GOODSCODE=@GOODSCODE,GOODSNAME=@GOODSNAME,GOODSTYPE=@GOODSTYPE,GOODSMODEL=@GOODSMODEL,GOODSSTANDARD=@GOODSSTANDARD,GOODSPACK=@GOODSPACK,CHARGEUNIT=@CHARGEUNIT,GOODSRKSL=@GOODSRKSL,GOODSSTOCK=@GOODSSTOCK,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate(),REMARK=@REMARK,FREESTORAGEPERIOD=@FREESTORAGEPERIOD,GOODSPACKSTOCK=@GOODSPACKSTOCK,GOODSKGS=@GOODSKGS,KINDPKGS=@KINDPKGS,ARFEE=@ARFEE,APFEE=@APFEE,CTNALL=@CTNALL,GOODSTHICKNESS = @GOODSTHICKNESS,GOODSWIDTH = @GOODSWIDTH,GOODSLENGTH = @GOODSLENGTH,GOODSSLICE = @GOODSSLICE,GOODSGRADE = @GOODSGRADE,STACKLOCATION = @STACKLOCATION,GOODSPACKACTUAL = @GOODSPACKACTUAL,GOODSRKSLACTUAL = @GOODSRKSLACTUAL,MARKETVALUE = @MARKETVALUE,BANKVALUE = @BANKVALUE,LINENUM = @LINENUM where GID=@GID";
                        // Built anew for each row, so each command gets its own parameter objects
                        // and one entity's values never mix with the next. CTNALL is sized 30
                        // here, against 10 in GetUpdateParms.
                        SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@GID", SqlDbType.VarChar, 100), new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100), new SqlParameter("@BLNO", SqlDbType.VarChar, 30), new SqlParameter("@CONTRACTNO", SqlDbType.VarChar, 100), new SqlParameter("@CNTRNO", SqlDbType.VarChar, 30), new SqlParameter("@SEALNO", SqlDbType.VarChar, 12), new SqlParameter("@BSNO", SqlDbType.VarChar, 100), new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 20), new SqlParameter("@STORAGECODE", SqlDbType.VarChar, 50), new SqlParameter("@STORAGENAME", SqlDbType.VarChar, 100), new SqlParameter("@AREACODE", SqlDbType.VarChar, 50), new SqlParameter("@AREANAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSCODE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSNAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSTYPE", SqlDbType.VarChar, 50), new SqlParameter("@GOODSMODEL", SqlDbType.VarChar, 100), new SqlParameter("@GOODSSTANDARD", SqlDbType.VarChar, 100), new SqlParameter("@GOODSPACK", SqlDbType.Decimal), 
                            new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar, 10), new SqlParameter("@GOODSRKSL", SqlDbType.Decimal), new SqlParameter("@GOODSSTOCK", SqlDbType.Decimal), new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 0x24), new SqlParameter("@REMARK", SqlDbType.VarChar, 0x400), new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int), new SqlParameter("@GOODSPACKSTOCK", SqlDbType.Decimal), new SqlParameter("@GOODSKGS", SqlDbType.Decimal), new SqlParameter("@KINDPKGS", SqlDbType.VarChar, 20), new SqlParameter("@ARFEE", SqlDbType.Decimal), new SqlParameter("@APFEE", SqlDbType.Decimal), new SqlParameter("@CTNALL", SqlDbType.VarChar, 30), 
                            new SqlParameter("@GOODSTHICKNESS", SqlDbType.Decimal, 9), new SqlParameter("@GOODSWIDTH", SqlDbType.Decimal, 9), new SqlParameter("@GOODSLENGTH", SqlDbType.Decimal, 9), new SqlParameter("@GOODSSLICE", SqlDbType.Decimal, 9), new SqlParameter("@GOODSGRADE", SqlDbType.VarChar, 50), new SqlParameter("@STACKLOCATION", SqlDbType.VarChar, 50), new SqlParameter("@GOODSPACKACTUAL", SqlDbType.Decimal, 9), new SqlParameter("@GOODSRKSLACTUAL", SqlDbType.Decimal, 9), new SqlParameter("@MARKETVALUE", SqlDbType.Decimal, 9), new SqlParameter("@BANKVALUE", SqlDbType.Decimal, 9), new SqlParameter("@LINENUM", SqlDbType.Int) };
                        commandParameters[0].Value = entity.GID;
                        commandParameters[1].Value = entity.ASSOCIATEDNO;
                        commandParameters[2].Value = entity.BLNO;
                        commandParameters[3].Value = entity.CONTRACTNO;
                        commandParameters[4].Value = entity.CNTRNO;
                        commandParameters[5].Value = entity.SEALNO;
                        commandParameters[6].Value = entity.BSNO;
                        commandParameters[7].Value = entity.CLIENTCODE;
                        commandParameters[8].Value = entity.CLIENTNAME;
                        commandParameters[9].Value = entity.STORAGECODE;
                        commandParameters[10].Value = entity.STORAGENAME;
                        commandParameters[11].Value = entity.AREACODE;
                        commandParameters[12].Value = entity.AREANAME;
                        commandParameters[13].Value = entity.GOODSCODE;
                        commandParameters[14].Value = entity.GOODSNAME;
                        commandParameters[15].Value = entity.GOODSTYPE;
                        commandParameters[0x10].Value = entity.GOODSMODEL;
                        commandParameters[0x11].Value = entity.GOODSSTANDARD;
                        commandParameters[0x12].Value = entity.GOODSPACK;
                        commandParameters[0x13].Value = entity.CHARGEUNIT;
                        commandParameters[20].Value = entity.GOODSRKSL;
                        commandParameters[0x15].Value = entity.GOODSSTOCK;
                        commandParameters[0x16].Value = entity.MODIFIEDUSER;
                        commandParameters[0x17].Value = entity.REMARK;
                        commandParameters[0x18].Value = entity.FREESTORAGEPERIOD;
                        commandParameters[0x19].Value = entity.GOODSPACKSTOCK;
                        commandParameters[0x1a].Value = entity.GOODSKGS;
                        commandParameters[0x1b].Value = entity.KINDPKGS;
                        commandParameters[0x1c].Value = entity.ARFEE;
                        commandParameters[0x1d].Value = entity.APFEE;
                        commandParameters[30].Value = entity.CTNALL;
                        commandParameters[0x1f].Value = entity.GOODSTHICKNESS;
                        commandParameters[0x20].Value = entity.GOODSWIDTH;
                        commandParameters[0x21].Value = entity.GOODSLENGTH;
                        commandParameters[0x22].Value = entity.GOODSSLICE;
                        commandParameters[0x23].Value = entity.GOODSGRADE;
                        commandParameters[0x24].Value = entity.STACKLOCATION;
                        commandParameters[0x25].Value = entity.GOODSPACKACTUAL;
                        commandParameters[0x26].Value = entity.GOODSRKSLACTUAL;
                        commandParameters[0x27].Value = entity.MARKETVALUE;
                        commandParameters[40].Value = entity.BANKVALUE;
                        commandParameters[0x29].Value = entity.LINENUM;
                        // An unset date, one whose text contains 0001, leaves {0} empty, so the
                        // stored DODATE is kept. Otherwise the culture-formatted date is inserted
                        // as a quoted literal, followed by the comma the template expects before
                        // STORAGECODE.
                        string str2 = (entity.DODATE.ToString().IndexOf("0001") > -1) ? "" : ("DODATE='" + entity.DODATE.ToString() + "',");
                        strSql = string.Format(strSql, str2);
                        // Runs on the transaction's connection, so the change becomes permanent
                        // only at the commit after the loop.
                        SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql.ToString(), commandParameters);
                    }
                    transaction.Commit();
                    return (num = 1);
                }
                catch (Exception exception)
                {
                    num = -1;
                    // Rollback undoes every row already updated in this batch before the exception
                    // is passed on.
                    transaction.Rollback();
                    num = -2;
                    throw exception;
                }
                finally
                {
                    // Runs after either the commit or the rollback, on both the success and
                    // failure paths.
                    SqlHelper.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Updates one record by GID from the entity, using strSqlUpdateInfo and the positional
        /// array from GetUpdateParms. It returns 1 when a row changed and -1 when no row has that
        /// GID; database exceptions are not caught. The indexes below follow GetUpdateParms, not
        /// the order of the SET list.
        /// </summary>
        public int UpdateInfo(WmsInEntity infoEntity)
        {
            int num = 0;
            SqlParameter[] updateParms = this.GetUpdateParms();
            updateParms[0].Value = infoEntity.GID;
            updateParms[1].Value = infoEntity.ASSOCIATEDNO;
            updateParms[2].Value = infoEntity.BLNO;
            updateParms[3].Value = infoEntity.CONTRACTNO;
            updateParms[4].Value = infoEntity.CNTRNO;
            updateParms[5].Value = infoEntity.SEALNO;
            updateParms[6].Value = infoEntity.BSNO;
            updateParms[7].Value = infoEntity.CLIENTCODE;
            updateParms[8].Value = infoEntity.CLIENTNAME;
            updateParms[9].Value = infoEntity.STORAGECODE;
            updateParms[10].Value = infoEntity.STORAGENAME;
            updateParms[11].Value = infoEntity.AREACODE;
            updateParms[12].Value = infoEntity.AREANAME;
            updateParms[13].Value = infoEntity.GOODSCODE;
            updateParms[14].Value = infoEntity.GOODSNAME;
            updateParms[15].Value = infoEntity.GOODSTYPE;
            updateParms[0x10].Value = infoEntity.GOODSMODEL;
            updateParms[0x11].Value = infoEntity.GOODSSTANDARD;
            updateParms[0x12].Value = infoEntity.GOODSPACK;
            updateParms[0x13].Value = infoEntity.CHARGEUNIT;
            updateParms[20].Value = infoEntity.GOODSRKSL;
            updateParms[0x15].Value = infoEntity.GOODSSTOCK;
            updateParms[0x16].Value = infoEntity.MODIFIEDUSER;
            updateParms[0x17].Value = infoEntity.REMARK;
            updateParms[0x18].Value = infoEntity.FREESTORAGEPERIOD;
            updateParms[0x19].Value = infoEntity.GOODSPACKSTOCK;
            updateParms[0x1a].Value = infoEntity.GOODSKGS;
            updateParms[0x1b].Value = infoEntity.KINDPKGS;
            updateParms[0x1c].Value = infoEntity.ARFEE;
            updateParms[0x1d].Value = infoEntity.APFEE;
            updateParms[30].Value = infoEntity.CTNALL;
            // From index 31 the order is CORPID, MARKETVALUE, BANKVALUE, ISCHANGE, LINENUM,
            // matching GetUpdateParms. The SQL binds by name, so only each index must stay paired
            // with the right name.
            updateParms[0x1f].Value = infoEntity.CORPID;
            updateParms[0x20].Value = infoEntity.MARKETVALUE;
            updateParms[0x21].Value = infoEntity.BANKVALUE;
            updateParms[0x22].Value = infoEntity.ISCHANGE;
            updateParms[0x23].Value = infoEntity.LINENUM;
            // Follows the same unset-date rule as UpdateFromGrid: an unset date keeps the stored
            // DODATE, and a set one is written as a culture-formatted literal.
            string str = (infoEntity.DODATE.ToString().IndexOf("0001") > -1) ? "" : ("DODATE='" + infoEntity.DODATE.ToString() + "',");
            string sql = string.Format(this.strSqlUpdateInfo, str);
            using (SqlConnection connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int num2 = SqlHelper.ExecuteNonQuery(connection, CommandType.Text, sql, updateParms);
                if (num2 > 0)
                {
                    num = 1;
                    return num;
                }
                return (num = -1);
            }
        }

        /// <summary>
        /// Copies shipment-level fields from the model onto every wms_in row sharing its
        /// ASSOCIATEDNO, in one statement under a transaction. The fields are bill, contract,
        /// client, area, goods name, charge unit, storage name and free storage period. The
        /// affected count is not checked, so it returns 1 after commit even when no row matched.
        /// Soft-deleted rows with the same ASSOCIATEDNO are updated as well. Failures roll back and
        /// are rethrown.
        /// </summary>
        public int UpdateWmsInCBMInfo(WmsInEntity model)
        {
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string strSql = "update wms_in set BLNO=@BLNO,CONTRACTNO=@CONTRACTNO,CLIENTCODE=@CLIENTCODE,CLIENTNAME=@CLIENTNAME,AREANAME=@AREANAME,GOODSNAME=@GOODSNAME,CHARGEUNIT=@CHARGEUNIT,STORAGENAME=@STORAGENAME,FREESTORAGEPERIOD=@FREESTORAGEPERIOD where ASSOCIATEDNO=@ASSOCIATEDNO";
                    SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100), new SqlParameter("@BLNO", SqlDbType.VarChar, 30), new SqlParameter("@CONTRACTNO", SqlDbType.VarChar, 100), new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 20), new SqlParameter("@AREANAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSNAME", SqlDbType.VarChar, 100), new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar, 10), new SqlParameter("@STORAGENAME", SqlDbType.VarChar, 100), new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int) };
                    commandParameters[0].Value = model.ASSOCIATEDNO;
                    commandParameters[1].Value = model.BLNO;
                    commandParameters[2].Value = model.CONTRACTNO;
                    commandParameters[3].Value = model.CLIENTCODE;
                    commandParameters[4].Value = model.CLIENTNAME;
                    commandParameters[5].Value = model.AREANAME;
                    commandParameters[6].Value = model.GOODSNAME;
                    commandParameters[7].Value = model.CHARGEUNIT;
                    commandParameters[8].Value = model.STORAGENAME;
                    commandParameters[9].Value = model.FREESTORAGEPERIOD;
                    SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql, commandParameters);
                    transaction.Commit();
                    return (num = 1);
                }
                catch (Exception exception)
                {
                    num = -1;
                    // Rollback discards the update before the exception is rethrown to the caller.
                    transaction.Rollback();
                    num = -2;
                    throw exception;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Does the same as UpdateWmsInCBMInfo but also copies GOODSMODEL, eleven values in all, to
        /// every row with the model's ASSOCIATEDNO.
        /// </summary>
        public int UpdateWmsInInfo(WmsInEntity model)
        {
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string strSql = "update wms_in set BLNO=@BLNO,CONTRACTNO=@CONTRACTNO,CLIENTCODE=@CLIENTCODE,CLIENTNAME=@CLIENTNAME,AREANAME=@AREANAME,GOODSNAME=@GOODSNAME,GOODSMODEL=@GOODSMODEL,CHARGEUNIT=@CHARGEUNIT,STORAGENAME=@STORAGENAME,FREESTORAGEPERIOD=@FREESTORAGEPERIOD where ASSOCIATEDNO=@ASSOCIATEDNO";
                    SqlParameter[] commandParameters = new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar, 100), new SqlParameter("@BLNO", SqlDbType.VarChar, 30), new SqlParameter("@CONTRACTNO", SqlDbType.VarChar, 100), new SqlParameter("@CLIENTCODE", SqlDbType.VarChar, 20), new SqlParameter("@CLIENTNAME", SqlDbType.VarChar, 20), new SqlParameter("@AREANAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSNAME", SqlDbType.VarChar, 100), new SqlParameter("@GOODSMODEL", SqlDbType.VarChar, 100), new SqlParameter("@CHARGEUNIT", SqlDbType.VarChar, 10), new SqlParameter("@STORAGENAME", SqlDbType.VarChar, 100), new SqlParameter("@FREESTORAGEPERIOD", SqlDbType.Int) };
                    commandParameters[0].Value = model.ASSOCIATEDNO;
                    commandParameters[1].Value = model.BLNO;
                    commandParameters[2].Value = model.CONTRACTNO;
                    commandParameters[3].Value = model.CLIENTCODE;
                    commandParameters[4].Value = model.CLIENTNAME;
                    commandParameters[5].Value = model.AREANAME;
                    commandParameters[6].Value = model.GOODSNAME;
                    commandParameters[7].Value = model.GOODSMODEL;
                    commandParameters[8].Value = model.CHARGEUNIT;
                    commandParameters[9].Value = model.STORAGENAME;
                    commandParameters[10].Value = model.FREESTORAGEPERIOD;
                    SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql, commandParameters);
                    transaction.Commit();
                    return (num = 1);
                }
                catch (Exception exception)
                {
                    num = -1;
                    transaction.Rollback();
                    num = -2;
                    throw exception;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Locks the given records and books their fees in one transaction. It first sets ISLOCK,
        /// LOCKUSER and LOCKTIME for all the GIDs. Then, for each GID without fee rows, it inserts
        /// a FEETYPE 1 fee from ARFEE billed to CLIENTNAME and a FEETYPE 2 fee from APFEE billed to
        /// TRUCKNAME, skipping zero amounts. Whenever a fee was added, it creates or recomputes the
        /// fee_gain totals for the record's ASSOCIATEDNO. Success returns 1, and any failure rolls
        /// everything back and is rethrown.
        /// </summary>
        public int setislock(string sGids, string strUserID)
        {
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Builds a quoted IN list by doubling single quotes and turning each comma
                    // into quote-comma-quote, so "g1,g2" becomes 'g1','g2'. The pieces are not
                    // trimmed, so the list must come without spaces around the commas: "g1, g2"
                    // would search for the value ' g2'. A null list throws inside the try, which
                    // rolls back.
                    string strInSQL = "'" + sGids.Replace("'", "''").Replace(",", "','") + "'";
                    // The user id is written into the text with its quotes doubled, and LOCKTIME
                    // takes the server clock.
                    string str2 = "update wms_in set ISLOCK=1,LOCKUSER='" + (strUserID ?? "").Replace("'", "''") + "',LOCKTIME=getdate() where gid in (" + strInSQL + ")";
                    num = -4;
                    SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str2, null);
                    string[] separator = new string[] { "," };
                    // The per-GID loop works on the same list split on commas, with empty pieces
                    // dropped; each piece is trimmed before use below.
                    string[] strArray = sGids.Trim().Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string str4 = "@gid";
                        string str5 = "@bsno";
                        string str6 = "@fee_type";
                        string str7 = "@fee_name";
                        string str8 = "@remark";
                        string str9 = "@fee_frt";
                        string str10 = "@amount";
                        string str11 = "@currency";
                        string str12 = "@quantity";
                        string str13 = "@fee_status";
                        string str14 = "@unit";
                        string str15 = "@unit_price";
                        string str16 = "@comm_rate";
                        string str17 = "@customer_name";
                        string str18 = "@exchange_rate";
                        string str19 = "@is_advance_pay";
                        string str20 = "@enter_operator";
                        string str21 = "@WMSOUTBSNO";
                        string gidValue = strArray[i].ToString().Trim().Replace("'", "''");
                        // A GID that already has a ch_fee row with both BSNO and WMSOUTBSNO equal
                        // to it is skipped, so locking a record again does not book its fees
                        // twice. The fee rows inserted below set both columns to the GID, which is
                        // exactly what this count finds. A skipped GID is still locked by the
                        // update above.
                        object objFeeCount = SqlHelper.ExecuteScalar(transaction, CommandType.Text, "SELECT COUNT(*) FROM ch_fee WHERE BSNO = '" + gidValue + "' AND WMSOUTBSNO = '" + gidValue + "'", null);
                        if ((objFeeCount != null) && (Convert.ToInt32(objFeeCount) > 0))
                        {
                            continue;
                        }
                        // CLIENTNAME, TRUCKNAME and ASSOCIATEDNO are fetched with one query each.
                        // ExecuteScalar gives null when no row has this GID, and a NULL column
                        // comes back as DBNull; both end up as empty text.
                        string clientName = "SELECT CLIENTNAME FROM wms_in WHERE GID = '" + gidValue + "'";
                        object scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, clientName, null);
                        if (scalar == null)
                        {
                            clientName = "";
                        }
                        else
                        {
                            clientName = scalar.ToString().Trim();
                        }
                        string truckName = "SELECT TRUCKNAME FROM wms_in WHERE GID = '" + gidValue + "'";
                        scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, truckName, null);
                        if (scalar == null)
                        {
                            truckName = "";
                        }
                        else
                        {
                            truckName = scalar.ToString().Trim();
                        }
                        string associatedNo = "SELECT ASSOCIATEDNO FROM wms_in WHERE GID = '" + gidValue + "'";
                        scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, associatedNo, null);
                        if (scalar == null)
                        {
                            associatedNo = "";
                        }
                        else
                        {
                            associatedNo = scalar.ToString().Trim();
                        }
                        // Records whether any fee row was inserted for this GID; only then are the
                        // fee_gain totals touched.
                        int num3 = 0;
                        // isnull turns a NULL ARFEE into 0, and a missing row falls back to "0",
                        // so neither books a fee. The amount goes through ToString and back
                        // through decimal.Parse, both using the current culture, so the round trip
                        // keeps the value.
                        string str25 = "SELECT isnull(ARFEE,0) as hj FROM wms_in WHERE GID = '" + gidValue + "'";
                        scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, str25, null);
                        if (scalar == null)
                        {
                            str25 = "0";
                        }
                        else
                        {
                            str25 = scalar.ToString().Trim();
                        }
                        if (decimal.Parse(str25) != 0.0M)
                        {
                            num3 = 1;
                            // The row stores the amount as unit price with quantity 1 and
                            // commission rate 1, so AMOUNT equals ARFEE: for ARFEE 350, UNITPRICE
                            // is 350, QUANTITY 1 and AMOUNT 350. The other fields are currency RMB
                            // at exchange rate 1, FEETYPE 1, FEESTATUS 0, ISADVANCEDPAY false, and
                            // the entry time from GETDATE(). The fee name reads "inbound fee" and
                            // the unit reads "weight".
                            string str26 = " INSERT INTO ch_fee (GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE,FEESTATUS,WMSOUTBSNO) VALUES(@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount,@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,GETDATE(),@fee_status,@WMSOUTBSNO) ";
                            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(str4, SqlDbType.VarChar, 0x24), new SqlParameter(str7, SqlDbType.VarChar, 100), new SqlParameter(str17, SqlDbType.VarChar, 50), new SqlParameter(str14, SqlDbType.VarChar, 20), new SqlParameter(str15, SqlDbType.Decimal), new SqlParameter(str12, SqlDbType.Decimal), new SqlParameter(str16, SqlDbType.Decimal), new SqlParameter(str10, SqlDbType.Decimal), new SqlParameter(str11, SqlDbType.VarChar, 20), new SqlParameter(str18, SqlDbType.Decimal), new SqlParameter(str9, SqlDbType.VarChar, 20), new SqlParameter(str8, SqlDbType.VarChar), new SqlParameter(str19, SqlDbType.Bit), new SqlParameter(str6, SqlDbType.Int), new SqlParameter(str5, SqlDbType.VarChar, 100), new SqlParameter(str20, SqlDbType.VarChar, 50), new SqlParameter(str13, SqlDbType.Int), new SqlParameter(str21, SqlDbType.VarChar, 100) };
                            // The new fee id is a GUID string of 36 characters, exactly the size
                            // declared for @gid (0x24).
                            parameterArray[0].Value = System.Guid.NewGuid().ToString();
                            parameterArray[1].Value = "入库费";
                            parameterArray[2].Value = clientName.Trim();
                            parameterArray[3].Value = "重量";
                            parameterArray[4].Value = decimal.Parse(str25);
                            parameterArray[5].Value = 1;
                            parameterArray[6].Value = 1;
                            parameterArray[7].Value = decimal.Parse(str25);
                            parameterArray[8].Value = "RMB";
                            parameterArray[9].Value = 1;
                            parameterArray[10].Value = "";
                            parameterArray[11].Value = "";
                            parameterArray[12].Value = false;
                            parameterArray[13].Value = 1;
                            // BSNO and WMSOUTBSNO both receive the trimmed GID. The duplicate
                            // check above and the delete in setnotlock both rely on this.
                            parameterArray[14].Value = strArray[i].ToString().Trim();
                            parameterArray[15].Value = strUserID;
                            parameterArray[0x10].Value = 0;
                            parameterArray[0x11].Value = strArray[i].ToString().Trim();
                            num = -5;
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str26, parameterArray);
                        }
                        // Reads APFEE the same way, reusing str25; a NULL or zero amount books
                        // nothing.
                        str25 = "SELECT isnull(APFEE,0) as hj FROM wms_in WHERE GID = '" + gidValue + "'";
                        scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, str25, null);
                        if (scalar == null)
                        {
                            str25 = "0";
                        }
                        else
                        {
                            str25 = scalar.ToString().Trim();
                        }
                        if (decimal.Parse(str25) != 0.0M)
                        {
                            num3 = 1;
                            // Mirrors the ARFEE row, except that the customer is the record's
                            // TRUCKNAME and FEETYPE is 2. In fee_gain, FEETYPE 1 amounts count on
                            // the DR side and FEETYPE 2 amounts on the CR side.
                            string str27 = " INSERT INTO ch_fee (GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE,FEESTATUS,WMSOUTBSNO) VALUES(@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount,@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type,@bsno,@enter_operator,GETDATE(),@fee_status,@WMSOUTBSNO) ";
                            SqlParameter[] parameterArray2 = new SqlParameter[] { new SqlParameter(str4, SqlDbType.VarChar, 0x24), new SqlParameter(str7, SqlDbType.VarChar, 100), new SqlParameter(str17, SqlDbType.VarChar, 50), new SqlParameter(str14, SqlDbType.VarChar, 20), new SqlParameter(str15, SqlDbType.Decimal), new SqlParameter(str12, SqlDbType.Decimal), new SqlParameter(str16, SqlDbType.Decimal), new SqlParameter(str10, SqlDbType.Decimal), new SqlParameter(str11, SqlDbType.VarChar, 20), new SqlParameter(str18, SqlDbType.Decimal), new SqlParameter(str9, SqlDbType.VarChar, 20), new SqlParameter(str8, SqlDbType.VarChar), new SqlParameter(str19, SqlDbType.Bit), new SqlParameter(str6, SqlDbType.Int), new SqlParameter(str5, SqlDbType.VarChar, 100), new SqlParameter(str20, SqlDbType.VarChar, 50), new SqlParameter(str13, SqlDbType.Int), new SqlParameter(str21, SqlDbType.VarChar, 100) };
                            parameterArray2[0].Value = System.Guid.NewGuid().ToString();
                            parameterArray2[1].Value = "入库费";
                            parameterArray2[2].Value = truckName.Trim();
                            parameterArray2[3].Value = "重量";
                            parameterArray2[4].Value = decimal.Parse(str25);
                            parameterArray2[5].Value = 1;
                            parameterArray2[6].Value = 1;
                            parameterArray2[7].Value = decimal.Parse(str25);
                            parameterArray2[8].Value = "RMB";
                            parameterArray2[9].Value = 1;
                            parameterArray2[10].Value = "";
                            parameterArray2[11].Value = "";
                            parameterArray2[12].Value = false;
                            parameterArray2[13].Value = 2;
                            parameterArray2[14].Value = strArray[i].ToString().Trim();
                            parameterArray2[15].Value = strUserID;
                            parameterArray2[0x10].Value = 0;
                            parameterArray2[0x11].Value = strArray[i].ToString().Trim();
                            num = -6;
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str27, parameterArray2);
                        }
                        if (num3 == 1)
                        {
                            // fee_gain holds one totals row per BSNO, here the record's
                            // ASSOCIATEDNO, with quotes doubled in the lookup. When ExecuteScalar
                            // finds no such row, one is inserted; otherwise the existing row is
                            // recomputed in place.
                            string str28 = "SELECT BSNO FROM fee_gain WHERE BSNO = '" + associatedNo.Replace("'", "''") + "' ";
                            scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, str28, null);
                            if (scalar == null)
                            {
                                SqlParameter[] parameterArray3 = new SqlParameter[] { new SqlParameter("@bsno", SqlDbType.VarChar, 100), new SqlParameter("@create_user", SqlDbType.VarChar, 0x24) };
                                parameterArray3[0].Value = associatedNo;
                                parameterArray3[1].Value = strUserID;
                                // Sums the ch_fee rows whose BSNO equals @bsno and whose FEENAME
                                // code_fee lists with type '普通'. FEETYPE 1 amounts go to
                                // RMBDR/USDDR and FEETYPE 2 amounts to RMBCR/USDCR. DRTTL and
                                // CRTTL add the USD amounts times their exchange rate to the RMB
                                // ones, and TTLPROFIT is their difference. PROFITRATE is profit
                                // over CRTTL, rounded to four places, times 100, as text: DRTTL
                                // 1200 and CRTTL 1000 give "20.00%", and CRTTL 0 gives "100.00%".
                                // The settled and other-currency columns are written as 0.
                                string str29 = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD,  STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT,  DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)  SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR,  0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,  SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM  (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR,  SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B,  (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL, SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE, @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME   FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                                // If no ch_fee row qualifies, the grouped subquery is empty and no
                                // fee_gain row is inserted.
                                SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str29, parameterArray3);
                            }
                            else
                            {
                                SqlParameter[] parameterArray4 = new SqlParameter[] { new SqlParameter("@bsno", SqlDbType.VarChar, 100), new SqlParameter("@modified_user", SqlDbType.VarChar, 0x24) };
                                parameterArray4[0].Value = associatedNo;
                                parameterArray4[1].Value = strUserID;
                                // Recomputes the same totals for the existing row and stamps
                                // MODIFIEDUSER and MODIFIEDTIME, leaving CREATEUSER, CREATETIME
                                // and the settled and other-currency columns alone. These
                                // aggregates have no GROUP BY, so they always return one row. With
                                // no qualifying fees, the sums are NULL, so the totals and
                                // PROFITRATE are overwritten with NULL.
                                string str30 = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE  FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B,  (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL,  SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,  (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
                                SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str30, parameterArray4);
                            }
                        }
                    }
                    // Commits the lock update, all fee rows and the fee_gain changes together;
                    // only then does the method return 1.
                    transaction.Commit();
                    return (num = 1);
                }
                catch (Exception exception)
                {
                    num = -1;
                    // Rollback undoes the lock update too, so a failure on any GID leaves every
                    // record in the list as it was.
                    transaction.Rollback();
                    num = -2;
                    throw exception;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Reverses setislock for the given GIDs in one transaction. It deletes their ch_fee rows,
        /// clears ISLOCK while recording who unlocked them and when, and recomputes fee_gain for
        /// each record's ASSOCIATEDNO. The GIDs are bound as parameters through SplitGids and
        /// GetGidParms, so spaces and quotes around them are tolerated. It returns 1 after commit;
        /// any failure rolls everything back and is rethrown.
        /// </summary>
        public int setnotlock(string strgids, string strUserID)
        {
            int num = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    List<string> gidList = SplitGids(strgids);
                    string inClause;
                    SqlParameter[] feeParms = GetGidParms(gidList, out inClause);
                    // The same parameter names appear in both IN lists, which SQL allows. A fee
                    // row is deleted when either its BSNO or its WMSOUTBSNO is one of the GIDs,
                    // which covers the rows setislock wrote. For a1 and b2 the text reads BSNO in
                    // (@gid0,@gid1) or WMSOUTBSNO in (@gid0,@gid1).
                    string strSql = string.Concat(new object[] { "delete from ch_fee where BSNO in (", inClause, ") or WMSOUTBSNO in (", inClause, ")" });
                    num = -5;
                    SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql, feeParms);
                    // GetGidParms is called again so that the second command gets its own
                    // parameter objects instead of those already added to the first. The clause
                    // text it returns is unchanged.
                    List<SqlParameter> lockParms = new List<SqlParameter>(GetGidParms(gidList, out inClause));
                    lockParms.Add(new SqlParameter("@LOCKUSER", SqlDbType.VarChar, 0x24) { Value = strUserID ?? "" });
                    // LOCKUSER and LOCKTIME are overwritten with the unlocking user and time, so
                    // afterwards they no longer show who locked the record.
                    strSql = "update wms_in set ISLOCK=0,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where gid in (" + inClause + ")";
                    num = -4;
                    SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql, lockParms.ToArray());
                    // fee_gain is refreshed once per GID. When several GIDs share an ASSOCIATEDNO,
                    // its totals are recomputed each time, with the same result.
                    for (int i = 0; i < gidList.Count; i++)
                    {
                        string associatedNo = "SELECT ASSOCIATEDNO FROM wms_in WHERE GID = @GID";
                        // Unlike setislock, the GID is bound as a parameter here, so quotes in it
                        // need no doubling.
                        SqlParameter[] gidParms = new SqlParameter[] { new SqlParameter("@GID", SqlDbType.VarChar, 100) { Value = gidList[i] } };
                        object scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, associatedNo, gidParms);
                        if (scalar == null)
                        {
                            associatedNo = "";
                        }
                        else
                        {
                            associatedNo = scalar.ToString().Trim();
                        }
                        // The ASSOCIATEDNO is spliced into the lookup with its quotes doubled; the
                        // insert-or-update choice below follows the same rule as in setislock.
                        string str3 = "SELECT BSNO FROM fee_gain WHERE BSNO = '" + associatedNo.Replace("'", "''") + "' ";
                        scalar = SqlHelper.ExecuteScalar(transaction, CommandType.Text, str3, null);
                        if (scalar == null)
                        {
                            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter("@bsno", SqlDbType.VarChar, 100), new SqlParameter("@create_user", SqlDbType.VarChar, 0x24) };
                            parameterArray[0].Value = associatedNo;
                            parameterArray[1].Value = strUserID;
                            string str4 = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD,  STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT,  DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)  SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR,  0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,  SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM  (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR,  SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B,  (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL, SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE, @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME   FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                            // With no qualifying fees left, this insert adds nothing, while the
                            // update branch below overwrites the totals with NULL, as described
                            // for setislock.
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str4, parameterArray);
                        }
                        else
                        {
                            SqlParameter[] parameterArray2 = new SqlParameter[] { new SqlParameter("@bsno", SqlDbType.VarChar, 100), new SqlParameter("@modified_user", SqlDbType.VarChar, 0x24) };
                            parameterArray2[0].Value = associatedNo;
                            parameterArray2[1].Value = strUserID;
                            string str5 = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE  FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B,  (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL,  SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,  (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
                            SqlHelper.ExecuteNonQuery(transaction, CommandType.Text, str5, parameterArray2);
                        }
                    }
                    // Commits the fee deletes, the unlock and the fee_gain refresh together.
                    transaction.Commit();
                    return (num = 1);
                }
                catch (Exception exception)
                {
                    num = -1;
                    // Rollback restores the deleted fees and the lock flags before the exception
                    // is rethrown.
                    transaction.Rollback();
                    num = -2;
                    throw exception;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
        }
    }
}
