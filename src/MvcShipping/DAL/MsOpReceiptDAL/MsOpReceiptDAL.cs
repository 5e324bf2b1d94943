/*
 * Stores and queries receipt records in op_receipt, along with the uploaded-document rows in
 * Receipt_Doc that belong to them. Writes go through WebSqlHelper transactions that commit or roll
 * back as a whole. Reads use the default Enterprise Library database. Each read adds a filter
 * built from the user's rows in VW_User_Authority for the receipt-management module. Lists of GIDs
 * pass through BuildGidParameters, which turns them into numbered parameters. Dates and permission
 * values that are placed into SQL text as literals first pass through EscapeSqlLiteral.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpReceipt;
using HcUtility.Comm;
using System.Data.Common;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsOpReceiptDAL
{
    /// <summary>
    /// All members are static and the class keeps no fields, so each call opens its own transaction
    /// or reader and needs no instance or call order.
    /// </summary>
    public class MsOpReceiptDAL
    {
        /// <summary>
        /// 保存或者更新签收单
        /// </summary>
        /// <param name="tempReceiptEntities">签收单列表</param>
        /// <param name="tempGID">GID列表</param>
        /// <param name="tempUserID">用户GID</param>
        /// <param name="tempCOMPANYID">公司GID</param>
        /// <returns></returns>
        public static int SaveUpdateReceipt(IList<MsOpReceiptEntity> tempReceiptEntities, string tempGID, string tempUserID, string tempCOMPANYID)
        {
            // Set to 1 only after Commit succeeds; on any failure the exception is rethrown, so a
            // caller gets either 1 or an exception from this method.
            int intResult = 0;
            // One transaction covers every entity in the list, so a failure on any row rolls back
            // the inserts and updates already sent for earlier rows.
            using (SqlTransaction sqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (MsOpReceiptEntity tempOPReceiptEntity in tempReceiptEntities)
                    {
                        SqlParameter[] arrParam;
                        // A BSNO of "*" or empty marks a receipt not yet stored, which is
                        // inserted; any other BSNO, null included, goes to the update branch,
                        // which finds the row by its GID.
                        if (tempOPReceiptEntity.BSNO == "*" || tempOPReceiptEntity.BSNO == "")
                        {
                            // Parameters are filled by position below, so the order of this array
                            // and the index assignments must change together; adding one in the
                            // middle shifts every later index.
                            arrParam = new SqlParameter[] {
                           new SqlParameter("@GID", SqlDbType.VarChar, 36),
                           new SqlParameter("@TRANCNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@ISREPEAT", SqlDbType.Bit, 1),
                           new SqlParameter("@REPEAT_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@ISRECEIVE", SqlDbType.Bit, 1),
                           new SqlParameter("@RETURN_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@RETURN_TRANCER", SqlDbType.VarChar, 100),
                           new SqlParameter("@RETURN_TRANCNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@REMARK", SqlDbType.VarChar, 1024),
                           new SqlParameter("@BSNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@CORPID", SqlDbType.VarChar, 36),
                           new SqlParameter("@CREATEUSER", SqlDbType.VarChar, 36),
                           new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                           new SqlParameter("@RECEIPTNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@RECEIPTTYPE", SqlDbType.VarChar, 100),
                           new SqlParameter("@RECEIVE_MAN", SqlDbType.VarChar, 100),                           
                           new SqlParameter("@SEND_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@TRANCER", SqlDbType.VarChar, 100)                                                                                                    
                       };

                            // The insert always gets a fresh GUID, so any GID already on the
                            // entity is ignored and the new key is not written back to it.
                            arrParam[0].Value = System.Guid.NewGuid().ToString().Trim();
                            arrParam[1].Value = tempOPReceiptEntity.TRANCNO;
                            arrParam[2].Value = tempOPReceiptEntity.ISREPEAT;
                            arrParam[3].Value = tempOPReceiptEntity.REPEAT_MAN;
                            arrParam[4].Value = tempOPReceiptEntity.ISRECEIVE;
                            arrParam[5].Value = tempOPReceiptEntity.RETURN_MAN;
                            arrParam[6].Value = tempOPReceiptEntity.RETURN_TRANCER;
                            arrParam[7].Value = tempOPReceiptEntity.RETURN_TRANCNO;
                            arrParam[8].Value = tempOPReceiptEntity.REMARK;
                            // BSNO and CORPID come from the method arguments rather than the
                            // entity, so every row inserted in one call shares the same BSNO and
                            // company.
                            arrParam[9].Value = tempGID;
                            arrParam[10].Value = tempCOMPANYID;
                            arrParam[11].Value = tempOPReceiptEntity.CREATEUSER;
                            arrParam[12].Value = tempOPReceiptEntity.MODIFIEDUSER;
                            arrParam[13].Value = tempOPReceiptEntity.RECEIPTNO;
                            arrParam[14].Value = tempOPReceiptEntity.RECEIPTTYPE;
                            arrParam[15].Value = tempOPReceiptEntity.RECEIVE_MAN;                            
                            arrParam[16].Value = tempOPReceiptEntity.SEND_MAN;
                            arrParam[17].Value = tempOPReceiptEntity.TRANCER;                            

                            // Each optional date yields two fragments, a column name and a quoted
                            // value, both ending in a comma. When the date is null, blank or
                            // contains "0001" (as the text of a default year-one DateTime does),
                            // both stay empty and the column is left out of the insert. Example: a
                            // value d gives "REPEAT_DATE," and "'d',".
                            string REPEAT_DATE = "";    string REPEAT_DATEStr = "";
                            if (tempOPReceiptEntity.REPEAT_DATE != null)
                            {
                                if (tempOPReceiptEntity.REPEAT_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.REPEAT_DATE.ToString().Trim() != "")
                                {
                                    // The date goes into the statement as a quoted literal rather
                                    // than a parameter, with single quotes doubled by
                                    // EscapeSqlLiteral; its text must be something SQL Server can
                                    // convert to the column's type.
                                    REPEAT_DATE = "'" + EscapeSqlLiteral(tempOPReceiptEntity.REPEAT_DATE.ToString()) + "',";
                                    REPEAT_DATEStr = "REPEAT_DATE,";
                                }
                            }
                            string RETURN_DATE = "";    string RETURN_DATEStr = "";
                            if (tempOPReceiptEntity.RETURN_DATE != null)
                            {
                                if (tempOPReceiptEntity.RETURN_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.RETURN_DATE.ToString().Trim() != "")
                                {
                                    RETURN_DATE = "'" + EscapeSqlLiteral(tempOPReceiptEntity.RETURN_DATE.ToString()) + "',";
                                    RETURN_DATEStr = "RETURN_DATE,";
                                }
                            }
                            string RECEIVE_DATE = ""; string RECEIVE_DATEStr = "";
                            if (tempOPReceiptEntity.RECEIVE_DATE != null)
                            {
                                if (tempOPReceiptEntity.RECEIVE_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.RECEIVE_DATE.ToString().Trim() != "")
                                {
                                    RECEIVE_DATE = "'" + EscapeSqlLiteral(tempOPReceiptEntity.RECEIVE_DATE.ToString()) + "',";
                                    RECEIVE_DATEStr = "RECEIVE_DATE,";
                                }
                            }
                            string SEND_DATE = "";  string SEND_DATEStr = "";
                            if (tempOPReceiptEntity.SEND_DATE != null)
                            {
                                if (tempOPReceiptEntity.SEND_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.SEND_DATE.ToString().Trim() != "")
                                {
                                    SEND_DATE = "'" + EscapeSqlLiteral(tempOPReceiptEntity.SEND_DATE.ToString()) + "',";
                                    SEND_DATEStr = "SEND_DATE,";
                                }
                            }

                            // {0}, {2}, {4} and {6} take the column-name fragments, and {1}, {3},
                            // {5} and {7} take the matching value fragments. Each pair sits just
                            // before a mandatory column, so a fragment's trailing comma always
                            // falls between two entries. CREATETIME and MODIFIEDTIME both come
                            // from the server's getdate().
                            string strSql = "insert into op_receipt(GID,TRANCNO,ISREPEAT,REPEAT_MAN,{0}ISRECEIVE,RETURN_MAN,{2}RETURN_TRANCER,RETURN_TRANCNO,REMARK,BSNO,CORPID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,RECEIPTNO,RECEIPTTYPE,RECEIVE_MAN,{4}SEND_MAN,{6}TRANCER) values (@GID,@TRANCNO,@ISREPEAT,@REPEAT_MAN,{1}@ISRECEIVE,@RETURN_MAN,{3}@RETURN_TRANCER,@RETURN_TRANCNO,@REMARK,@BSNO,@CORPID,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),@RECEIPTNO,@RECEIPTTYPE,@RECEIVE_MAN,{5}@SEND_MAN,{7}@TRANCER)";
                            strSql = string.Format(strSql, REPEAT_DATEStr, REPEAT_DATE, RETURN_DATEStr, RETURN_DATE
                                            , RECEIVE_DATEStr, RECEIVE_DATE, SEND_DATEStr, SEND_DATE);

                            // The insert runs inside the shared transaction and is not visible to
                            // other connections until the final Commit.
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlTransaction,CommandType.Text,
                                strSql, arrParam);
                        }
                        else
                        {
                            // This array has no BSNO, CORPID or CREATEUSER, so the update never
                            // changes those columns or CREATETIME; as in the insert, the indices
                            // below depend on this order.
                            arrParam = new SqlParameter[] {
                           new SqlParameter("@GID", SqlDbType.VarChar, 36),
                           new SqlParameter("@TRANCNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@ISREPEAT", SqlDbType.Bit, 1),
                           new SqlParameter("@REPEAT_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@ISRECEIVE", SqlDbType.Bit, 1),
                           new SqlParameter("@RETURN_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@RETURN_TRANCER", SqlDbType.VarChar, 100),
                           new SqlParameter("@RETURN_TRANCNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@REMARK", SqlDbType.VarChar, 1024),                           
                           new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),
                           new SqlParameter("@RECEIPTNO", SqlDbType.VarChar, 100),
                           new SqlParameter("@RECEIPTTYPE", SqlDbType.VarChar, 100),
                           new SqlParameter("@RECEIVE_MAN", SqlDbType.VarChar, 100),                           
                           new SqlParameter("@SEND_MAN", SqlDbType.VarChar, 100),
                           new SqlParameter("@TRANCER", SqlDbType.VarChar, 100)                                                                                                    
                       };

                            // The entity's GID picks the row to update; if it matches no row, the
                            // statement affects nothing and no error is raised here.
                            arrParam[0].Value = tempOPReceiptEntity.GID;
                            arrParam[1].Value = tempOPReceiptEntity.TRANCNO;
                            arrParam[2].Value = tempOPReceiptEntity.ISREPEAT;
                            arrParam[3].Value = tempOPReceiptEntity.REPEAT_MAN;
                            arrParam[4].Value = tempOPReceiptEntity.ISRECEIVE;
                            arrParam[5].Value = tempOPReceiptEntity.RETURN_MAN;
                            arrParam[6].Value = tempOPReceiptEntity.RETURN_TRANCER;
                            arrParam[7].Value = tempOPReceiptEntity.RETURN_TRANCNO;
                            arrParam[8].Value = tempOPReceiptEntity.REMARK;                            
                            arrParam[9].Value = tempOPReceiptEntity.MODIFIEDUSER;
                            arrParam[10].Value = tempOPReceiptEntity.RECEIPTNO;
                            arrParam[11].Value = tempOPReceiptEntity.RECEIPTTYPE;
                            arrParam[12].Value = tempOPReceiptEntity.RECEIVE_MAN;                            
                            arrParam[13].Value = tempOPReceiptEntity.SEND_MAN;
                            arrParam[14].Value = tempOPReceiptEntity.TRANCER;                            

                            // Each fragment is a complete "COLUMN='value'," assignment or empty.
                            // An empty fragment leaves the stored date as it is, so this path can
                            // set or change a date but never clear one.
                            string REPEAT_DATE = "";
                            if (tempOPReceiptEntity.REPEAT_DATE != null)
                            {
                                if (tempOPReceiptEntity.REPEAT_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.REPEAT_DATE.ToString().Trim() != "")
                                {
                                    REPEAT_DATE = "REPEAT_DATE='" + EscapeSqlLiteral(tempOPReceiptEntity.REPEAT_DATE.ToString()) + "',";
                                }
                            }
                            string RETURN_DATE = "";
                            if (tempOPReceiptEntity.RETURN_DATE != null)
                            {
                                if (tempOPReceiptEntity.RETURN_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.RETURN_DATE.ToString().Trim() != "")
                                {
                                    RETURN_DATE = "RETURN_DATE='" + EscapeSqlLiteral(tempOPReceiptEntity.RETURN_DATE.ToString()) + "',";
                                }
                            }
                            string RECEIVE_DATE = "";
                            if (tempOPReceiptEntity.RECEIVE_DATE != null)
                            {
                                if (tempOPReceiptEntity.RECEIVE_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.RECEIVE_DATE.ToString().Trim() != "")
                                {
                                    RECEIVE_DATE = "RECEIVE_DATE='" + EscapeSqlLiteral(tempOPReceiptEntity.RECEIVE_DATE.ToString()) + "',";
                                }
                            }
                            string SEND_DATE = "";
                            if (tempOPReceiptEntity.SEND_DATE != null)
                            {
                                if (tempOPReceiptEntity.SEND_DATE.ToString().IndexOf("0001") < 0
                                  && tempOPReceiptEntity.SEND_DATE.ToString().Trim() != "")
                                {
                                    SEND_DATE = "SEND_DATE='" + EscapeSqlLiteral(tempOPReceiptEntity.SEND_DATE.ToString()) + "',";
                                }
                            }

                            // Every optional fragment ends in a comma and comes before a mandatory
                            // assignment, and the last one, TRANCER, has no comma, so the SET list
                            // is valid whichever dates are present.
                            StringBuilder strSql = new StringBuilder();
                            strSql.Append("update op_receipt set ");
                            strSql.Append(" TRANCNO = @TRANCNO , ");
                            strSql.Append(" ISREPEAT = @ISREPEAT , ");
                            strSql.Append(" REPEAT_MAN = @REPEAT_MAN , ");
                            strSql.Append(REPEAT_DATE);
                            strSql.Append(" ISRECEIVE = @ISRECEIVE , ");
                            strSql.Append(" RETURN_MAN = @RETURN_MAN , ");
                            strSql.Append(RETURN_DATE);
                            strSql.Append(" RETURN_TRANCER = @RETURN_TRANCER , ");
                            strSql.Append(" RETURN_TRANCNO = @RETURN_TRANCNO , ");
                            strSql.Append(" REMARK = @REMARK , ");                            
                            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
                            strSql.Append(" MODIFIEDTIME = getdate() , ");
                            strSql.Append(" RECEIPTNO = @RECEIPTNO , ");
                            strSql.Append(" RECEIPTTYPE = @RECEIPTTYPE , ");
                            strSql.Append(" RECEIVE_MAN = @RECEIVE_MAN , ");
                            strSql.Append(RECEIVE_DATE);
                            strSql.Append(" SEND_MAN = @SEND_MAN , ");
                            strSql.Append(SEND_DATE);
                            strSql.Append(" TRANCER = @TRANCER  ");
                            strSql.Append(" where GID=@GID  ");

                            // Like the insert, this runs in the shared transaction, and nothing is
                            // committed until the loop finishes.
                            WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSql.ToString(), arrParam);
                        }
                    }

                    // Commit happens once, after the loop, so all rows become visible together; an
                    // empty list commits an empty transaction and still returns 1.
                    sqlTransaction.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    // Rollback undoes every statement sent in this call, and the exception then
                    // propagates to the caller.
                    sqlTransaction.Rollback();
                    intResult = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on both the success and failure paths, after Commit or Rollback.
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        /// <summary>
        /// 删除签收单
        /// </summary>
        /// <param name="tempGID">GID</param>
        /// <returns></returns>
        public static int DeleteReceipt(string tempGID)
        {
            // Same result rule as SaveUpdateReceipt: 1 after commit, otherwise the exception
            // propagates.
            int intResult = 0;
            using (SqlTransaction sqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    List<SqlParameter> gidParams = new List<SqlParameter>();
                    // tempGID is a comma-separated list, with each GID optionally in single
                    // quotes. Every item becomes its own @GIDITEMn parameter, and gidList receives
                    // only the names, e.g. "@GIDITEM0,@GIDITEM1". Null or empty input yields one
                    // empty-string parameter, which matches only rows whose GID is empty.
                    string gidList = BuildGidParameters(tempGID, gidParams);

                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("Delete from op_receipt where GID in (" + gidList + ")");

                    // All listed GIDs are deleted by one statement in the transaction, so either
                    // all go or, on error, none do.
                    WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSql.ToString(), gidParams.ToArray());

                    sqlTransaction.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    sqlTransaction.Rollback();
                    intResult = -2;
                    throw ex;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        /// <summary>
        /// 得到签收单列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="optype"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static List<MsOpReceiptEntity> GetDataList(string strCondition, string optype
            , string userid, string username, string companyid)
        {
            // The permission filter from GetRangDAStr is ANDed onto the caller's condition; when
            // the user's visible range yields no filter, the caller's condition is used alone.
            string strRangWhere = GetRangDAStr(userid, username, companyid);
            if (!string.IsNullOrEmpty(strRangWhere))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // strCondition is raw SQL from the caller and goes after "where" unchanged, so
                    // it must be a complete boolean expression over op_receipt columns. Example:
                    // "RECEIPTTYPE='x'" with range " 1=1 " becomes "RECEIPTTYPE='x' and  1=1 ".
                    strCondition = strCondition + " and " + strRangWhere;
                }
                else
                {
                    strCondition = strRangWhere;
                }
            }

            StringBuilder strSql = new StringBuilder();
            // convert(char(10), d, 20) gives style-20 text (yyyy-mm-dd hh:mi:ss) cut to its first
            // ten characters, so the four date columns come back as yyyy-mm-dd strings without a
            // time; CREATETIME and MODIFIEDTIME are returned unformatted.
            strSql.Append("select GID, TRANCNO, ISREPEAT, REPEAT_MAN, convert(char(10),REPEAT_DATE,20) as REPEAT_DATE, ISRECEIVE, RETURN_MAN, convert(char(10),RETURN_DATE,20) as RETURN_DATE, RETURN_TRANCER, RETURN_TRANCNO, REMARK, BSNO, CORPID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, RECEIPTNO, RECEIPTTYPE"
                            + ", RECEIVE_MAN, convert(char(10),RECEIVE_DATE,20) as RECEIVE_DATE, SEND_MAN, convert(char(10),SEND_DATE,20) as SEND_DATE, TRANCER from op_receipt ");
            // Trim is called on strCondition here, so it must not be null when no range filter was
            // added; an empty or all-space condition gives an unfiltered select.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition); 
            }
            // Newest receipts come first.
            strSql.Append(" order by CREATETIME desc");

            return SetData(strSql);
        }

        /// <summary>
        /// 返回查询的数据
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        private static List<MsOpReceiptEntity> SetData(StringBuilder strSql)
        {
            List<MsOpReceiptEntity> tempMsOpReceiptEntityList = new List<MsOpReceiptEntity>();

            // Reads use the default Enterprise Library database, not the WebSqlHelper connection
            // used by the write methods, so they run outside any transaction those methods open.
            Database db = DatabaseFactory.CreateDatabase();

            // The SQL text runs exactly as given, with no parameters, so whatever the caller
            // placed in the condition is sent unchanged.
            using (System.Data.IDataReader ddr = db.ExecuteReader(System.Data.CommandType.Text,
                strSql.ToString()))
            {
                while (ddr.Read())
                {
                    MsOpReceiptEntity tempEntity = new MsOpReceiptEntity();
                    // Convert.ToString turns a database NULL into an empty string, so null text
                    // and date columns arrive as "" rather than null.
                    tempEntity.GID = Convert.ToString(ddr["GID"]);
                    tempEntity.BSNO = Convert.ToString(ddr["BSNO"]);
                    tempEntity.RECEIPTNO = Convert.ToString(ddr["RECEIPTNO"]);
                    tempEntity.RECEIPTTYPE = Convert.ToString(ddr["RECEIPTTYPE"]);
                    tempEntity.RECEIVE_MAN = Convert.ToString(ddr["RECEIVE_MAN"]);
                    tempEntity.RECEIVE_DATE = Convert.ToString(ddr["RECEIVE_DATE"]);
                    tempEntity.SEND_MAN = Convert.ToString(ddr["SEND_MAN"]);
                    tempEntity.SEND_DATE = Convert.ToString(ddr["SEND_DATE"]);
                    tempEntity.TRANCER = Convert.ToString(ddr["TRANCER"]);
                    tempEntity.TRANCNO = Convert.ToString(ddr["TRANCNO"]);
                    // Convert.ToBoolean throws on a database NULL, so ISREPEAT and ISRECEIVE must
                    // be non-null in every returned row, or the whole read fails.
                    tempEntity.ISREPEAT = Convert.ToBoolean(ddr["ISREPEAT"]);
                    tempEntity.REPEAT_MAN = Convert.ToString(ddr["REPEAT_MAN"]);
                    tempEntity.REPEAT_DATE = Convert.ToString(ddr["REPEAT_DATE"]);
                    tempEntity.ISRECEIVE = Convert.ToBoolean(ddr["ISRECEIVE"]);
                    tempEntity.RETURN_MAN = Convert.ToString(ddr["RETURN_MAN"]);
                    tempEntity.RETURN_DATE = Convert.ToString(ddr["RETURN_DATE"]);
                    tempEntity.RETURN_TRANCER = Convert.ToString(ddr["RETURN_TRANCER"]);
                    tempEntity.RETURN_TRANCNO = Convert.ToString(ddr["RETURN_TRANCNO"]);
                    tempEntity.REMARK = Convert.ToString(ddr["REMARK"]);
                    tempEntity.CORPID = Convert.ToString(ddr["CORPID"]);
                    tempEntity.CREATEUSER = Convert.ToString(ddr["CREATEUSER"]);
                    tempEntity.CREATETIME = Convert.ToString(ddr["CREATETIME"]);
                    tempEntity.MODIFIEDUSER = Convert.ToString(ddr["MODIFIEDUSER"]);
                    tempEntity.MODIFIEDTIME = Convert.ToString(ddr["MODIFIEDTIME"]);
                  
                    tempMsOpReceiptEntityList.Add(tempEntity);
                }

                // The using block disposes the reader anyway; Close just ends it first.
                ddr.Close();
            }

            return tempMsOpReceiptEntityList;
        }

        /// <summary>
        /// 获取操作员查询权限
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<OPCODE> GetReceiptOpRang(string userid)
        {
            // GetRangDASQLStr returns finished SQL with the user's IDs already placed in it as
            // escaped literals, so it runs without parameters.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(GetRangDASQLStr(userid));
            Database db = DatabaseFactory.CreateDatabase();

            List<OPCODE> tempOpRangList = new List<OPCODE>();

            using (System.Data.IDataReader ddr = db.ExecuteReader(System.Data.CommandType.Text,
                strSql.ToString()))
            {
                while (ddr.Read())
                {
                    OPCODE tempOpEntity = new OPCODE();
                    // Each row's OPCODE column, a user GID from whichever query GetRangDASQLStr
                    // chose, is copied into OPID.
                    tempOpEntity.OPID = Convert.ToString(ddr["OPCODE"]);

                    tempOpRangList.Add(tempOpEntity);
                }

                ddr.Close();
            }

            return tempOpRangList;
        }

        /// <summary>
        /// 获取资料权限SQL语句
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetRangDASQLStr(string userid)
        {
            // Returns a whole select statement, not a filter: every branch gives rows with a
            // single OPCODE column listing the user GIDs this user may act for.
            string rangDAStr = "";

            StringBuilder strsql = new StringBuilder();
            // Looks up permission rows for the receipt-management module and this user; only the
            // first row read is used.
            strsql.Append(@"SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modOpReceiptManagement' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", the narrowest case, when the user has no matching row.
            string VISIBLERANGE = "4"; string OPERATERANGE = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand command = db.GetSqlStringCommand(strsql.ToString());
            // userid is bound as a parameter here, with null sent as DBNull; the same value later
            // goes into the returned SQL as an escaped literal.
            db.AddInParameter(command, "@USERID", System.Data.DbType.String, (object)userid ?? DBNull.Value);

            using (System.Data.IDataReader ddr = db.ExecuteReader(command))
            {
                while (ddr.Read())
                {
                    VISIBLERANGE = Convert.ToString(ddr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(ddr["OPERATERANGE"]);

                    break;
                }

                ddr.Close();
            }

            // OPERATERANGE picks the scope. "4" and "3" allow only the user. "2" allows users of
            // the company from RangeDA who share the user's department name. "1" allows the whole
            // company. Any other value, "0" or the "" from a NULL column included, lists every
            // user.
            if (OPERATERANGE == "4")
            {
                rangDAStr = @"select GID AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + @"'";
            }
            else if (OPERATERANGE == "3")
            {
                rangDAStr = @"select GID AS OPCODE from [user] where GID='" + EscapeSqlLiteral(userid) + @"'";
            }
            else if (OPERATERANGE == "2")
            {
                RangeDA RangDA = new RangeDA();
                string CORPID = RangDA.GetCORPID(userid);            //本部门ID
                string DEPTNAME = RangDA.GetDEPTNAME(userid);        //本部门名称

                // Department membership is matched by the DEPTNAME text in user_baseinfo, combined
                // with the COMPANYID in user_company, and both values come from RangeDA for this
                // user.
                rangDAStr = @" select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSqlLiteral(CORPID) + @"' and USERID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlLiteral(DEPTNAME) + @"')";
            }
            else if (OPERATERANGE == "1")
            {
                RangeDA RangDA = new RangeDA();
                string CORPID = RangDA.GetCORPID(userid);            //本部门ID
                rangDAStr = @" select USERID AS OPCODE from user_company where COMPANYID='" + EscapeSqlLiteral(CORPID) + @"'";
            }
            else
            {
                rangDAStr = @"select GID AS OPCODE from [user] ";
            }
            return rangDAStr;
        }

        /// <summary>
        /// 权限
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string userid, string username, string companyid)
        {
            // Returns a WHERE fragment over op_receipt.MODIFIEDUSER, not a full statement;
            // GetDataList ANDs it onto its own condition.
            string rangDAStr = "";
            string VISIBLERANGE = "4"; string OPERATERANGE = "4";    

            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"SELECT VISIBLERANGE,OPERATERANGE from VW_User_Authority where [NAME]='modOpReceiptManagement' and USERID=@USERID and ISDELETE=0");
            
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand command = db.GetSqlStringCommand(strsql.ToString());
            // As in GetRangDASQLStr, the lookup binds userid as a parameter; the fragments below
            // place it as an escaped literal.
            db.AddInParameter(command, "@USERID", System.Data.DbType.String, (object)userid ?? DBNull.Value);

            using (System.Data.IDataReader ddr = db.ExecuteReader(command))
            {
                while (ddr.Read())
                {
                    VISIBLERANGE = Convert.ToString(ddr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(ddr["OPERATERANGE"]);

                    break;
                }

                ddr.Close();
            }

            // Visibility follows the last modifier of each receipt. "4" and "3" show only rows
            // this user last modified. "2" shows rows last modified by users of companyid with the
            // same department name. "1" shows anyone in companyid. "0" gives the always-true " 1=1
            // ". Any other value returns "", which GetDataList treats as no restriction.
            if (VISIBLERANGE == "4")
            {
                rangDAStr = " MODIFIEDUSER='" + EscapeSqlLiteral(userid) + "'";
            }
            else if (VISIBLERANGE == "3")
            {
                rangDAStr = " MODIFIEDUSER='" + EscapeSqlLiteral(userid) + "'";
            }
            else if (VISIBLERANGE == "2")
            {
                RangeDA RangDA = new RangeDA();
                string DEPTNAME = RangDA.GetDEPTNAME(userid);          //本部门名称

                // Unlike GetRangDASQLStr, the company here is the companyid argument rather than a
                // RangeDA lookup; only the department name comes from RangeDA.
                rangDAStr = " MODIFIEDUSER in (select USERID from user_company where COMPANYID='" + EscapeSqlLiteral(companyid) + "') and MODIFIEDUSER in (select userid from user_baseinfo where DEPTNAME='" + EscapeSqlLiteral(DEPTNAME) + "')";
            }
            else if (VISIBLERANGE == "1")
            {
                rangDAStr = " MODIFIEDUSER in (select USERID from user_company where COMPANYID='" + EscapeSqlLiteral(companyid) + "') ";
            }
            else if (VISIBLERANGE == "0")
            {
                rangDAStr = " 1=1 ";
            }
            return rangDAStr;
        }

        /// <summary>
        /// 签收单签收操作
        /// </summary>
        /// <param name="strBSNO">提运单号</param>
        /// <param name="tempGID">签收GID</param>
        /// <param name="onSetType">签收类型</param>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempUserName">用户名称</param>
        /// <returns></returns>
        public static int onSetRECEIPT(string strBSNO, string tempGID, string onSetType
            , string tempUserID, string tempUserName)
        {
            // Result rule: 1 after commit, otherwise the exception propagates.
            int intResult = 0;
            using (SqlTransaction sqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    List<SqlParameter> gidParams = new List<SqlParameter>();
                    string gidList = BuildGidParameters(tempGID, gidParams);

                    StringBuilder strSql = new StringBuilder();
                    // onSetType is trimmed and compared case-sensitively. SEND and RECEIVE only
                    // stamp their man/date pair, REPEAT also sets ISREPEAT, and RETURN sets
                    // ISRECEIVE. So the ISRECEIVE flag follows the RETURN action, not RECEIVE. Any
                    // other value leaves strSql empty.
                    if (onSetType.Trim() == "SEND")
                    {
                        // Every action also sets MODIFIEDUSER to the acting user, and that changes
                        // who can see the receipt under the MODIFIEDUSER filter from GetRangDAStr.
                        strSql.Append("update op_receipt set SEND_MAN=@USERNAME,SEND_DATE=getdate(),MODIFIEDUSER=@USERID,MODIFIEDTIME=getdate() where GID in (" + gidList + ")");
                    }
                    else if (onSetType.Trim() == "RECEIVE")
                    {
                        strSql.Append("update op_receipt set RECEIVE_MAN=@USERNAME,RECEIVE_DATE=getdate(),MODIFIEDUSER=@USERID,MODIFIEDTIME=getdate() where GID in (" + gidList + ")");
                    }
                    else if (onSetType.Trim() == "REPEAT")
                    {
                        strSql.Append("update op_receipt set ISREPEAT=1,REPEAT_MAN=@USERNAME,REPEAT_DATE=getdate(),MODIFIEDUSER=@USERID,MODIFIEDTIME=getdate() where GID in (" + gidList + ")");
                    }
                    else if (onSetType.Trim() == "RETURN")
                    {
                        strSql.Append("update op_receipt set ISRECEIVE=1,RETURN_MAN=@USERNAME,RETURN_DATE=getdate(),MODIFIEDUSER=@USERID,MODIFIEDTIME=getdate() where GID in (" + gidList + ")");
                    }

                    List<SqlParameter> allParams = new List<SqlParameter>();
                    // Null names and IDs are stored as empty strings, not NULL. The GID parameters
                    // are added after these, and binding is by name; the @GIDITEMn names cannot
                    // clash with @USERNAME or @USERID.
                    allParams.Add(new SqlParameter("@USERNAME", tempUserName ?? ""));
                    allParams.Add(new SqlParameter("@USERID", tempUserID ?? ""));
                    allParams.AddRange(gidParams);
                    SqlParameter[] arrParam = allParams.ToArray();

                    WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSql.ToString(), arrParam);

                    sqlTransaction.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    sqlTransaction.Rollback();
                    intResult = -2;
                    throw ex;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }
            return intResult;
        }

        #region 上传图片
        /// <summary>
        /// 将图片信息上传到数据库
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static DBResult UpdateFileData(string filename, string name, string BSNO, string userid)
        {
            // Unlike the methods above, this one does not throw on a failed insert: the exception
            // is caught, the transaction rolled back, and a DBResult with Success false and a
            // fixed message returned.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                // Open and BeginTransaction run outside the try, so a connection failure
                // propagates as an exception instead of becoming a failed DBResult.
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // Stores one row per uploaded file under a new GUID; URL takes name and
                    // Driect_URL takes filename.
                    DbCommand command = db.GetSqlStringCommand(@"insert into Receipt_Doc (GID,BSNO,URL,Driect_URL,MODIFIEDUSER,MODIFIEDTIME) 
                                   values (@GID,@BSNO,@URL,@Driect_URL,@MODIFIEDUSER,@MODIFIEDTIME) ");

                    command.Parameters.Clear();
                    db.AddInParameter(command, "@GID", System.Data.DbType.String, Guid.NewGuid().ToString());
                    db.AddInParameter(command, "@BSNO", System.Data.DbType.String, BSNO);
                    db.AddInParameter(command, "@URL", System.Data.DbType.String, name);
                    db.AddInParameter(command, "@Driect_URL", System.Data.DbType.String, filename);
                    db.AddInParameter(command, "@MODIFIEDUSER", System.Data.DbType.String, userid);
                    // MODIFIEDTIME is sent as DateTime.Now text in the current culture's format,
                    // so the database must be able to convert that text to the column's type.
                    db.AddInParameter(command, "@MODIFIEDTIME", System.Data.DbType.String, DateTime.Now.ToString());
                    // The transaction is passed explicitly, so the insert takes part in trans and
                    // is kept only when Commit runs.
                    db.ExecuteNonQuery(command, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            result.Success = true;
            // The success text goes in front of whatever Message the new DBResult already held.
            result.Message = "保存成功" + result.Message;
            return result;
        }

        /// <summary>
        /// 删除服务端文件，但是数据库中的记录保持不变
        /// </summary>
        /// <param name="tempGId"></param>
        /// <returns></returns>
        public static int DeleteUploadFile(string tempGId)
        {
            // Deletes the Receipt_Doc rows whose GID is in the comma list and does not touch files
            // on disk. Result: 1 after commit, otherwise the exception propagates.
            int intResult = 0;
            using (SqlTransaction sqlTransaction = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    List<SqlParameter> gidParams = new List<SqlParameter>();
                    // Same GID list format as DeleteReceipt: comma-separated, quotes optional,
                    // each item bound as @GIDITEMn.
                    string gidList = BuildGidParameters(tempGId, gidParams);

                    StringBuilder strSql = new StringBuilder();

                    strSql.Append("Delete from Receipt_Doc where  ");

                    strSql.Append(" GId in (" + gidList + ")");

                    WebSqlHelper.SqlHelper.ExecuteNonQuery(sqlTransaction, CommandType.Text, strSql.ToString(), gidParams.ToArray());

                    sqlTransaction.Commit();
                    intResult = 1;
                }
                catch (Exception ex)
                {
                    intResult = -1;
                    sqlTransaction.Rollback();
                    intResult = -2;
                    throw ex;
                }
                finally
                {
                    WebSqlHelper.SqlHelper.CloseConnection();
                }
            }

            return intResult;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal; null becomes "".
        /// Example: a'b becomes a''b, embedded as 'a''b'.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private static string BuildGidParameters(string gidList, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            // Split always yields at least one item, so null or "" still produces one empty-string
            // parameter; empty items between commas are kept too. A GID that contains a comma
            // would be split in two.
            foreach (string item in (gidList ?? "").Split(','))
            {
                string value = item.Trim();
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                // Names are numbered from names.Count, so they are unique within one call. They
                // are appended to the caller's list, which must not already hold @GIDITEMn names.
                string name = "@GIDITEM" + names.Count;
                parameters.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = value });
                names.Add(name);
            }
            return string.Join(",", names.ToArray());
        }
    }

    /// <summary>
    /// Carries only a message, which it passes straight to the base Exception; the internal
    /// constructor limits creation to this assembly.
    /// </summary>
    class MsOpReceiptDealException : Exception
    {
        internal MsOpReceiptDealException(string message)
            : base(message)
        {
        }
    }
}
