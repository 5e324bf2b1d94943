/*
 * Reads and writes rows of the op_blissue table through SqlHelper, and maps each row to an
 * OpBlissueEntity by column position. All readers share one twenty-column select list, so every
 * getter fills fields from index 0 (ID) to 19 (PAYUSD) in the same order and skips NULL columns,
 * leaving the entity's defaults in place. InserInfo builds its statement at run time from
 * strSqlInsert and GetInsertParms, and adds the two optional date columns only when they hold a
 * value. The other writers run SQL text supplied by the caller. The batch writers run their
 * statements inside one transaction begun from the shared connection string, return 1 after
 * commit, and roll back and rethrow on any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;
using System.Data;


namespace CalbeRo.EntityDA
{
    /// <summary>
    /// OpBlissueDA 的摘要说明
    /// </summary>
    public class OpBlissueDA
    {
        /// <summary>
        /// Name of the key parameter, shared by GetOpBlissueID and DeleteById; both bind it as
        /// VarChar(36).
        /// </summary>
        private const string SQL_OPBLISSUE_ID = "@ID";
        /// <summary>
        /// Key lookup. The 1=1 term does not change the filter, and the ORDER BY only matters if
        /// several rows share one ID, in which case GetOpBlissueID keeps the one that sorts last.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_ID = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and ID=@ID order by BLSTATUS";

        private const string SQL_OPBLISSUE_BSNO = "@BSNO";
        /// <summary>
        /// The five status queries differ only in the BLSTATUS literal (提单签出 here). All of them
        /// keep only rows with DElFLAG=0, and their column order must match the reader indexes 0 to
        /// 19.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BSNO_FA = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and BSNO=@BSNO and BLSTATUS='提单签出' and DElFLAG=0 order by BLSTATUS";
        /// <summary>
        /// Same shape with status 提单签收; read by GetOpBlissueBSNOSH.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BSNO_SH = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and BSNO=@BSNO and BLSTATUS='提单签收' and DElFLAG=0 order by BLSTATUS";
        /// <summary>
        /// Same shape with status 提单电放; read by GetOpBlissueBSNODF1.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BSNO_DF1 = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and BSNO=@BSNO and BLSTATUS='提单电放' and DElFLAG=0 order by BLSTATUS";
        /// <summary>
        /// Same shape with status 申请电放; read by GetOpBlissueBSNODF2.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BSNO_DF2 = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and BSNO=@BSNO and BLSTATUS='申请电放' and DElFLAG=0 order by BLSTATUS";
        /// <summary>
        /// Same shape with status 批准电放; read by GetOpBlissueBSNODF3.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BSNO_DF3 = " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue where 1=1 and BSNO=@BSNO and BLSTATUS='批准电放' and DElFLAG=0 order by BLSTATUS";

        /// <summary>
        /// Unlike the status queries, this one has no BLSTATUS or DElFLAG filter, so rows whose
        /// DElFLAG is set are returned as well.
        /// </summary>
        private const string SQL_SELECT_OPBLISSUE_BY_BSNO =
            " SELECT ID,BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,OPTIME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,PUTSINGLETIME,PUTSINGLE,PAYTIME,PAYRMB,PAYUSD FROM op_blissue WHERE BSNO = @bsno ORDER BY BLSTATUS";

        /// <summary>
        /// Used only by DeleteById. It removes the row outright instead of setting DElFLAG, so the
        /// status queries' DElFLAG=0 filter plays no part here.
        /// </summary>
        private const string SQL_DELETE_BY_ID = "DELETE FROM op_blissue WHERE ID = @ID";

        /// <summary>
        /// 通过BSNO获取表op_blissue的信息Entity
        /// </summary>
        public IList<OpBlissueEntity> GetOpBlissueByBSNO(string strBSNO)
        {
            // Starts empty, so a BSNO with no rows yields an empty list, never null.
            IList<OpBlissueEntity> infoIList = new List<OpBlissueEntity>();
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // The using block disposes the reader whether the loop finishes or throws partway
            // through.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_OPBLISSUE_BY_BSNO, parmBSNO))
            {
                try
                {
                    // Each row becomes its own entity. Rows arrive sorted by the BLSTATUS text, so
                    // records with the same status sit next to each other in the list.
                    while (dataReader.Read())
                    {
                        // A new entity per row means a NULL column in one row never inherits a
                        // value from the row before.
                        OpBlissueEntity infoEntity = new OpBlissueEntity();
                        // Each column is tested for NULL before its typed getter, because
                        // GetString, GetDateTime, GetBoolean and GetDecimal throw on NULL. Skipped
                        // columns keep whatever default the entity gives them.
                        if (!dataReader.IsDBNull(0))
                        {
                            // ID is read with GetString, so the column must come back as a
                            // character type; any other type throws InvalidCastException here.
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            // OPTIME is read here but, like ID, is never written by InserInfo.
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            // DElFLAG and ISADD are read with GetBoolean, which matches the Bit
                            // parameters used on insert.
                            infoEntity.DElFLAG = dataReader.GetBoolean(11); 
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            // PUTSINGLETIME and PAYTIME are the two dates InserInfo may leave out,
                            // so NULL is expected for them more often than for other columns.
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            // PAYRMB and PAYUSD use GetDecimal, so the columns must map to .NET
                            // decimal.
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                        // Added only after all twenty columns are mapped. A cast error partway
                        // through a row therefore leaves that row out and ends the read with the
                        // exception.
                        infoIList.Add(infoEntity);

                    }
                }
                catch (Exception ex)
                {
                    // Any read or cast error reaches the caller, and the rows gathered so far are
                    // discarded.
                    throw ex;
                }
                finally
                {
                }
            }
            // Returns every row for the BSNO, including rows whose DElFLAG is set, in BLSTATUS
            // order.
            return infoIList;
        }

        /// <summary>
        /// 新增op_blissue表的信息
        /// </summary>
        public int InserInfo(OpBlissueEntity infoEntity)
        {
            // Ends as 1 when the insert reports affected rows and -1 when it reports none. Errors
            // raised by SqlHelper are not caught and reach the caller instead.
            int flag = 0;
            // A fresh parameter array is built on each call, because a SqlParameter cannot belong
            // to two commands' parameter collections at once.
            SqlParameter[] parms = GetInsertParms();

            // Values are assigned by position, so indexes 0 to 15 must keep the order built in
            // GetInsertParms, from BSNO first to PAYUSD last. Moving an entry there without
            // changing these lines would bind values to the wrong columns.
            parms[0].Value = infoEntity.BSNO;
            parms[1].Value = infoEntity.BLNO;
            parms[2].Value = infoEntity.BLNAME;
            parms[3].Value = infoEntity.BLSTATUS;
            parms[4].Value = infoEntity.BLORDERNO;
            parms[5].Value = infoEntity.ISSUETYPE;
            parms[6].Value = infoEntity.OPNAME;
            parms[7].Value = infoEntity.BSINKNO;
            parms[8].Value = infoEntity.REMARK;
            parms[9].Value = infoEntity.DElFLAG;
            parms[10].Value = infoEntity.EXPRESSCORP;
            parms[11].Value = infoEntity.EXPRESSNO;
            parms[12].Value = infoEntity.ISADD;
            parms[13].Value = infoEntity.PUTSINGLE;
            parms[14].Value = infoEntity.PAYRMB;
            parms[15].Value = infoEntity.PAYUSD;
            // Copied into a list so the optional date parameters can be appended after the sixteen
            // fixed ones.
            List<SqlParameter> parmList = new List<SqlParameter>(parms);
            // An unset date is recognised by its text: a default DateTime prints its year as 0001,
            // for example 0001/1/1 0:00:00, so pst becomes empty and the column is left out. Any
            // other value gives the fragment @PUTSINGLETIME, including its trailing comma.
            string pst = infoEntity.PUTSINGLETIME.ToString().IndexOf("0001") > -1 ? "" : "@PUTSINGLETIME,";
            // The column-name fragment is derived from pst, so the name and its placeholder are
            // either both present or both absent. This keeps the column list and the values list
            // the same length.
            string pststr = pst.Equals("") ? "" : "PUTSINGLETIME,";
            if (!pst.Equals(""))
            {
                // The parameter is created only when its placeholder will appear in the SQL, so no
                // unused parameter is sent with the command.
                SqlParameter parmPutSingleTime = new SqlParameter("@PUTSINGLETIME", SqlDbType.DateTime);
                parmPutSingleTime.Value = infoEntity.PUTSINGLETIME;
                parmList.Add(parmPutSingleTime);
            }

            // PAYTIME follows the same rule independently. With PUTSINGLETIME unset and PAYTIME
            // set, pst and pststr are empty while pt is @PAYTIME, and ptstr is PAYTIME, each with
            // its trailing comma.
            string pt =infoEntity.PAYTIME.ToString().IndexOf("0001") > -1 ? "" : "@PAYTIME,";
            string ptstr = pt.Equals("") ? "" : "PAYTIME,";
            if (!pt.Equals(""))
            {
                SqlParameter parmPayTime = new SqlParameter("@PAYTIME", SqlDbType.DateTime);
                parmPayTime.Value = infoEntity.PAYTIME;
                parmList.Add(parmPayTime);
            }

            // Fills strSqlInsert. {0} and {2} go into the column list and {1} and {3} into the
            // values list. With both dates set, the columns read
            // ...ISADD,PUTSINGLETIME,PAYTIME,PUTSINGLE...; with neither set, they read just
            // ...ISADD,PUTSINGLE....
            string strSql = string.Format(strSqlInsert, pststr, pst, ptstr, pt);
            // The connection created here is disposed when the block ends, whatever SqlHelper does
            // with it inside.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // No transaction is passed. val is the affected-row count reported for the
                // statement, which is normally 1 for this single-row insert.
                int val = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, parmList.ToArray());
                // Zero affected rows is reported as -1 rather than as an exception.
                if (val > 0)
                {
                    flag = 1;
                }
                else
                {
                    flag = -1;
                }

            }
            return flag;
        }


        /// <summary>
        /// Template filled by InserInfo through string.Format. The date placeholders sit directly
        /// before PUTSINGLE in both lists, so leaving a date out leaves no empty slot behind. ID
        /// and OPTIME are absent, so the entity's values for them are never written by this insert.
        /// Any literal brace added to this text would have to be doubled for string.Format.
        /// </summary>
        private string strSqlInsert =
            "insert into [op_blissue](BSNO,BLNO,BLNAME,BLSTATUS,BLORDERNO,ISSUETYPE,OPNAME,BSINKNO,REMARK,DElFLAG,EXPRESSCORP,EXPRESSNO,ISADD,{0}{2}PUTSINGLE,PAYRMB,PAYUSD) values(@BSNO,@BLNO,@BLNAME,@BLSTATUS,@BLORDERNO,@ISSUETYPE,@OPNAME,@BSINKNO,@REMARK,@DElFLAG,@EXPRESSCORP,@EXPRESSNO,@ISADD,{1}{3}@PUTSINGLE,@PAYRMB,@PAYUSD)";
        /// <summary>
        /// 设置新增SqlParameter数组
        /// </summary>
        /// <returns>返回SqlParameter数组</returns>
        private SqlParameter[] GetInsertParms()
        {
            // The order of this array defines the indexes that InserInfo writes to; adding or
            // moving an entry means changing those assignments too. The two Decimal parameters
            // have no precision or scale set here.
            SqlParameter[] parms =
            {
                new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar,100),
                new SqlParameter("@BLNO", SqlDbType.VarChar, 30),
                new SqlParameter("@BLNAME", SqlDbType.VarChar, 50),
                new SqlParameter("@BLSTATUS", SqlDbType.VarChar, 10),
                new SqlParameter("@BLORDERNO", SqlDbType.VarChar, 30),
                new SqlParameter("@ISSUETYPE", SqlDbType.VarChar, 12),
                new SqlParameter("@OPNAME", SqlDbType.VarChar, 10),
                new SqlParameter("@BSINKNO", SqlDbType.VarChar, 100),
                new SqlParameter("@REMARK", SqlDbType.VarChar, 200),
                new SqlParameter("@DElFLAG", SqlDbType.Bit),
                new SqlParameter("@EXPRESSCORP", SqlDbType.VarChar, 50),
                new SqlParameter("@EXPRESSNO", SqlDbType.VarChar, 50),
                new SqlParameter("@ISADD", SqlDbType.Bit),
                new SqlParameter("@PUTSINGLE",SqlDbType.VarChar,1024),
                new SqlParameter("@PAYRMB",SqlDbType.Decimal),
                new SqlParameter("@PAYUSD",SqlDbType.Decimal)
            };
            return parms;
        }


        /// <summary>
        /// 通过BSNO获取表op_blissue批准电放的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueBSNODF3(string strBSNO)
        {
            // Stays null when no row with status 批准电放 and DElFLAG=0 exists for this BSNO, so
            // callers must check for null.
            OpBlissueEntity infoEntity = null;
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // Runs the 批准电放 query, which is bound to the same VarChar(100) BSNO parameter as the
            // other BSNO readers.
            using (
                SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                    CommandType.Text, SQL_SELECT_OPBLISSUE_BSNO_DF3, parmBSNO))
            {
                try
                {
                    // Each row replaces infoEntity, so with several matches the last row read
                    // wins. The ORDER BY sorts on the status being filtered, which all these rows
                    // share, so it does not decide which row that is.
                    while (dataReader.Read())
                    {
                        // Building a new entity per row keeps a NULL column from showing a value
                        // left over from an earlier row.
                        infoEntity = new OpBlissueEntity();
                        // Indexes follow the shared select list, from ID at 0 through PAYUSD at
                        // 19; changing the SQL column order means changing every index below.
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors pass straight to the caller, and no partly filled entity is returned.
                    throw ex;
                }
                finally
                {
                }
            }
            // Either null or the last matching row read.
            return infoEntity;
        }


        /// <summary>
        /// 通过BSNO获取表op_blissue电放的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueBSNODF1(string strBSNO)
        {
            // Null unless a row with status 提单电放 and DElFLAG=0 exists for the BSNO.
            OpBlissueEntity infoEntity = null;
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // Uses the 提单电放 query; apart from the SQL constant, the body matches the other
            // single-status getters.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_OPBLISSUE_BSNO_DF1, parmBSNO))
            {
                try
                {
                    // The same last-row-wins loop as the other single-row getters: only one entity
                    // survives the loop.
                    while (dataReader.Read())
                    {
                        // A new object per row, so the caller never receives a mix of two rows.
                        infoEntity = new OpBlissueEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed read or cast ends the method with the exception instead of a
                    // partial entity.
                    throw ex;
                }
                finally
                {
                }
            }
            // Null when the status is not present for the BSNO.
            return infoEntity;
        }


        /// <summary>
        /// 通过BSNO获取表op_blissue申请电放的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueBSNODF2(string strBSNO)
        {
            // Null unless a row with status 申请电放 and DElFLAG=0 exists for the BSNO.
            OpBlissueEntity infoEntity = null;
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // Runs the 申请电放 query through the shared connection string.
            using (
                SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                    CommandType.Text, SQL_SELECT_OPBLISSUE_BSNO_DF2, parmBSNO))
            {
                try
                {
                    // With duplicate 申请电放 rows for one BSNO, the returned entity is the last one
                    // the reader delivers.
                    while (dataReader.Read())
                    {
                        // A fresh entity per row keeps the values of different rows apart.
                        infoEntity = new OpBlissueEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors reach the caller unchanged, and nothing is returned.
                    throw ex;
                }
                finally
                {
                }
            }
            // Null or the last matching row.
            return infoEntity;
        }


        /// <summary>
        /// 通过BSNO获取表op_blissue提单签出的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueBSNOFA(string strBSNO)
        {
            // Null unless a row with status 提单签出 and DElFLAG=0 exists for the BSNO.
            OpBlissueEntity infoEntity = null;
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // Runs the 提单签出 query; only the SQL constant sets this method apart from its siblings.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_OPBLISSUE_BSNO_FA, parmBSNO))
            {
                try
                {
                    // Only the final row read is kept; earlier matches are replaced.
                    while (dataReader.Read())
                    {
                        // A new object per row, so NULL columns show defaults rather than an
                        // earlier row's data.
                        infoEntity = new OpBlissueEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is passed up to the caller.
                    throw ex;
                }
                finally
                {
                }
            }
            // Null when no such row exists.
            return infoEntity;
        }

        /// <summary>
        /// 通过BSNO获取表op_blissue提单签收的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueBSNOSH(string strBSNO)
        {
            // Null unless a row with status 提单签收 and DElFLAG=0 exists for the BSNO.
            OpBlissueEntity infoEntity = null;
            SqlParameter parmBSNO = new SqlParameter(SQL_OPBLISSUE_BSNO, SqlDbType.VarChar, 100);
            parmBSNO.Value = strBSNO;
            // Runs the 提单签收 query against the shared connection string.
            using (
                SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                    CommandType.Text, SQL_SELECT_OPBLISSUE_BSNO_SH, parmBSNO))
            {
                try
                {
                    // As in the other single-row getters, several matches collapse to the last one
                    // read.
                    while (dataReader.Read())
                    {
                        // A new entity per row, so values never carry over from an earlier row.
                        infoEntity = new OpBlissueEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read and cast errors propagate to the caller unchanged.
                    throw ex;
                }
                finally
                {
                }
            }
            // Null or the last 提单签收 row.
            return infoEntity;
        }

        /// <summary>
        /// 通过ID号码获取表op_blissue的信息Entity
        /// </summary>
        public OpBlissueEntity GetOpBlissueID(string strID)
        {
            // Null when no row has this ID. Unlike the BSNO readers, this query does not look at
            // DElFLAG, so a row whose DElFLAG is set is still found.
            OpBlissueEntity infoEntity = null;
            // Bound as VarChar(36), the same width DeleteById uses for the key.
            SqlParameter parmID = new SqlParameter(SQL_OPBLISSUE_ID, SqlDbType.VarChar, 36);
            parmID.Value = strID;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_OPBLISSUE_ID, parmID))
            {
                try
                {
                    // Runs once when the ID is unique; otherwise the row whose BLSTATUS sorts last
                    // is the one kept.
                    while (dataReader.Read())
                    {
                        // A fresh entity per row keeps NULL columns at their defaults.
                        infoEntity = new OpBlissueEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            infoEntity.ID = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            infoEntity.BSNO = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            infoEntity.BLNO = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            infoEntity.BLNAME = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            infoEntity.BLSTATUS = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            infoEntity.BLORDERNO = dataReader.GetString(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            infoEntity.ISSUETYPE = dataReader.GetString(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            infoEntity.OPNAME = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            infoEntity.OPTIME = dataReader.GetDateTime(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            infoEntity.BSINKNO = dataReader.GetString(9);
                        }
                        if (!dataReader.IsDBNull(10))
                        {
                            infoEntity.REMARK = dataReader.GetString(10);
                        }
                        if (!dataReader.IsDBNull(11))
                        {
                            infoEntity.DElFLAG = dataReader.GetBoolean(11);
                        }
                        if (!dataReader.IsDBNull(12))
                        {
                            infoEntity.EXPRESSCORP = dataReader.GetString(12);
                        }
                        if (!dataReader.IsDBNull(13))
                        {
                            infoEntity.EXPRESSNO = dataReader.GetString(13);
                        }
                        if (!dataReader.IsDBNull(14))
                        {
                            infoEntity.ISADD = dataReader.GetBoolean(14);
                        }
                        if (!dataReader.IsDBNull(15))
                        {
                            infoEntity.PUTSINGLETIME = dataReader.GetDateTime(15);
                        }
                        if (!dataReader.IsDBNull(16))
                        {
                            infoEntity.PUTSINGLE = dataReader.GetString(16);
                        }
                        if (!dataReader.IsDBNull(17))
                        {
                            infoEntity.PAYTIME = dataReader.GetDateTime(17);
                        }
                        if (!dataReader.IsDBNull(18))
                        {
                            infoEntity.PAYRMB = dataReader.GetDecimal(18);
                        }
                        if (!dataReader.IsDBNull(19))
                        {
                            infoEntity.PAYUSD = dataReader.GetDecimal(19);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors go to the caller, and null is not returned in that case.
                    throw ex;
                }
                finally
                {
                }
            }
            // Returns null or the matching entity.
            return infoEntity;
        }

        /// <summary>
        /// 执行传入的更新语句
        /// </summary>
        public int UpdateDElFLAG(string strSql)
        {
            // Set to 1 after Commit. Because the catch rethrows, a caller never receives -1 or -2
            // and sees only 1 or an exception.
            int flag = 0;
            // A transaction is begun from the shared connection string and disposed when the block
            // ends.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The statement comes entirely from the caller and has no parameters. Whatever
                    // text is passed is run, whether or not it touches DElFLAG.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
                    // The commit comes before the flag is set, so flag is 1 only if the commit
                    // succeeded.
                    trans.Commit();
                    flag = 1;
                }
                catch (Exception exception)
                {
                    flag = -1;
                    // Rollback runs before the exception is rethrown.
                    trans.Rollback();
                    flag = -2;
                    throw exception;
                }
                finally
                {
                    // CloseConnection runs on both paths, after Commit or after Rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }

        /// <summary>
        /// 通过ID删除op_blissue表的信息
        /// </summary>
         public int DeleteById(string tempGid)
         {
             // The DELETE text is fixed; only the key value varies, and it is sent as a parameter.
             string strDelete = SQL_DELETE_BY_ID;
             // Returns 1 after a successful commit; failures leave the method through the rethrow
             // instead.
             int flag = 0;
             // Bound under @ID, the name used in SQL_DELETE_BY_ID.
             SqlParameter parmBLNO = new SqlParameter(SQL_OPBLISSUE_ID, SqlDbType.VarChar, 36);
             parmBLNO.Value = tempGid;

             // The delete runs inside a transaction begun from the shared connection string.
             using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
             {
                 try
                 {
                     // The affected-row count is ignored, so deleting an ID that does not exist is
                     // not an error and still returns 1.
                     SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strDelete, parmBLNO);
                     // flag is set before Commit, but a failing Commit still leads to the catch
                     // and the rethrow, so 1 is returned only after a successful commit.
                     flag = 1;
                     trans.Commit();
                 }
                 catch (Exception exception)
                 {
                     flag = -1;
                     // On any error the transaction is rolled back, and the exception is then
                     // rethrown to the caller.
                     trans.Rollback();
                     flag = -2;
                     throw exception;
                 }
                 finally
                 {
                     // Runs whether the delete committed or rolled back.
                     SqlHelper.CloseConnection();
                 }
             }
             return flag;
         }

        /// <summary>
        /// 通过外部的sql查询获得dataset
        /// <param name="strSql">传入的sql语句为多表数据库查询的语句</param>
        /// </summary>
        public DataSet GetOpBlissueByCondition(string strSql)
        {
            // The empty DataSet is replaced by the one SqlHelper returns. Because the caller's SQL
            // may join several tables, the tables and columns in the result depend entirely on
            // strSql.
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        /// <summary>
        /// 做明单表的插入多条数据的操作
        /// </summary>
        public int InsertOpBlissueFromGrid(ArrayList sqlList)
        {
            // Reported as 1 after commit; any error rolls back and rethrows instead of returning a
            // code.
            int flag = 0;
            // One transaction covers the whole list, so either every statement is committed or all
            // of them are rolled back at the first failure.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // An empty list runs nothing, still commits, and returns 1.
                    for (int j = 0; j < sqlList.Count; j++)
                    {
                        // Each element becomes SQL through ToString, so the list can hold strings
                        // or any object whose ToString yields a statement. A null element throws,
                        // which rolls back the whole batch.
                        string sql = sqlList[j].ToString();
                        // Executed on trans, so every statement shares its connection and its
                        // rollback scope.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                    }
                    // Commit happens only after the last statement succeeds.
                    trans.Commit();
                    flag = 1;
                }
                catch (Exception exception)
                {
                    flag = -1;
                    // Undoes every statement already run in this batch before the exception is
                    // rethrown.
                    trans.Rollback();
                    flag = -2;
                    throw exception;
                }
                finally
                {
                    // Runs after either commit or rollback.
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }

        /// <summary>
        /// 做明单表的更新操作
        /// </summary>
        public int UpdateOpBlissueFromGrid(ArrayList sqlList)
        {
            // Same contract as the insert batch: 1 after commit, or an exception after rollback.
            int flag = 0;
            // All updates in the list share this single transaction.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run in list order, so a later statement sees the changes made by
                    // earlier ones in the same batch.
                    for (int j = 0; j < sqlList.Count; j++)
                    {
                        string sql = sqlList[j].ToString();
                        // Bound to trans, so a failure here can still undo the statements already
                        // run in this batch.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql);
                    }
                    // Reached only if every statement in the list succeeded.
                    trans.Commit();
                    flag = 1;
                }
                catch (Exception exception)
                {
                    flag = -1;
                    // Rolls back the whole batch; the exception is then rethrown and flag is never
                    // returned.
                    trans.Rollback();
                    flag = -2;
                    throw exception;
                }
                finally
                {
                    // Called on both the commit and the rollback path.
                    SqlHelper.CloseConnection();
                }
            }
            return flag;
        }
    }
}
