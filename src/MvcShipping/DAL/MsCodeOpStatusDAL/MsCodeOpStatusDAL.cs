/*
 * Reads operation-status header rows from code_op_status and their detail rows from
 * code_op_status_detail through the Enterprise Library default database, and rewrites a header's
 * detail rows in one transaction. Each public Get method builds SQL text from a fixed column list
 * plus a caller-supplied predicate, then hands it to a private mapper that turns every row into a
 * model object. SaveDetail replaces rather than merges. It deletes every detail row for the
 * header's OPTYPE and the given company, then inserts the supplied list, so callers must pass the
 * complete list every time. No state is kept between calls, and each method obtains its own
 * database object.
 */
using System.Collections.Generic;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCodeOpStatus;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;

namespace CalbeRo.MvcShipping.DAL.MsCodeOpStatusDAL
{
    public class MsCodeOpStatusDAL
    {
        #region 操作状态列表数据--------------------------------
        /// <summary>
        /// 取得操作状态列表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsCodeOpStatus> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // OPTYPESTR is looked up in tSysEnumValue by LangId 0, enum type 96005 and the row's
            // OPTYPE; when no enum row matches, the subquery yields NULL. STTYPESTR is the
            // fee-status label only when STTYPE is '2', and the business-status label for any
            // other value, including NULL.
            strSql.Append("SELECT "
                        + "GID,OPTYPE,STTYPE,CORPID,[DESCRIPTION],CREATEUSER"
                        + ",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96005 and EnumValueID=code_op_status.OPTYPE) as OPTYPESTR"
                        + ",(CASE WHEN STTYPE='2' THEN '费用状态' ELSE '业务状态' END) as STTYPESTR"
                        + " from code_op_status  ");
            // strCondition goes in verbatim after WHERE, so it must be a complete SQL predicate
            // over code_op_status columns; null or empty returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The OPTYPE ordering decides which row GetData returns when several match.
            strSql.Append(" order by OPTYPE");
            return SetData(strSql);
        }

        /// <summary>
        /// 读取操作状态单一数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static MsCodeOpStatus GetData(string condition)
        {
            // Returns the first match in OPTYPE order, or a new empty model (never null) when
            // nothing matches, so callers cannot detect "not found" with a null check.
            List<MsCodeOpStatus> _temp = GetDataList(condition);
            if (_temp.Count > 0)
                return _temp[0];
            else
                return new MsCodeOpStatus();
        }

        /// <summary>
        /// 读取操作状态DataReader
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCodeOpStatus> SetData(StringBuilder strSql)
        {
            List<MsCodeOpStatus> _temp = new List<MsCodeOpStatus>();
            // CreateDatabase with no name resolves the configured default database.
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader reader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCodeOpStatus _MsCodeOpStatus = new MsCodeOpStatus();
                    // A SQL NULL reaches Convert.ToString as DBNull and comes out as an empty
                    // string, so string properties are never null.
                    _MsCodeOpStatus.GID = Convert.ToString(reader["GID"]);
                    _MsCodeOpStatus.DESCRIPTION = Convert.ToString(reader["DESCRIPTION"]);
                    _MsCodeOpStatus.CORPID = Convert.ToString(reader["CORPID"]);
                    _MsCodeOpStatus.OPTYPE = Convert.ToString(reader["OPTYPE"]);
                    _MsCodeOpStatus.OPTYPESTR = Convert.ToString(reader["OPTYPESTR"]);

                    _MsCodeOpStatus.STTYPE = Convert.ToString(reader["STTYPE"]);
                    _MsCodeOpStatus.STTYPESTR = Convert.ToString(reader["STTYPESTR"]);
                    _MsCodeOpStatus.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    _temp.Add(_MsCodeOpStatus);
                }
                reader.Close();
            }
            return _temp;
        }
        #endregion 操作状态列表数据--------------------------------

        #region 节点状态列表明细数据--------------------------------
        /// <summary>
        /// 取得节点状态列表明细数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<MsCodeOpStatusDetail> GetBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT "
                        + "GID,SerialNo,OPTYPE,OPSTATUS,STTYPE,CORPID,REMARKS"
                        + " from code_op_status_detail  ");
            // Unlike GetDataList this calls Trim first, so a null strCondition throws
            // NullReferenceException; a whitespace-only condition returns all rows.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Detail rows come back in SerialNo order.
            strSql.Append(" order by SerialNo  ");
            return SetBodyData(strSql);
        }


        /// <summary>
        /// 读取节点状态明细DataReader
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCodeOpStatusDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsCodeOpStatusDetail> _temp = new List<MsCodeOpStatusDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader reader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCodeOpStatusDetail _MsCodeOpStatus = new MsCodeOpStatusDetail();
                    _MsCodeOpStatus.GID = Convert.ToString(reader["GID"]);
                    // Convert.ToDecimal has no DBNull guard, so a NULL SerialNo throws
                    // InvalidCastException and aborts the whole read.
                    _MsCodeOpStatus.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    _MsCodeOpStatus.OPTYPE = Convert.ToString(reader["OPTYPE"]);
                    _MsCodeOpStatus.STTYPE = Convert.ToString(reader["STTYPE"]);
                    _MsCodeOpStatus.OPSTATUS = Convert.ToString(reader["OPSTATUS"]);
                    _MsCodeOpStatus.REMARKS = Convert.ToString(reader["REMARKS"]);
                    _MsCodeOpStatus.CORPID = Convert.ToString(reader["CORPID"]);
                    _temp.Add(_MsCodeOpStatus);
                }
                reader.Close();
            }
            return _temp;
        }
        #endregion 节点状态列表明细数据--------------------------------

        /// <summary>
        /// 修改操作明细表
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="bodyList"></param>
        /// <param name="corpid"></param>
        /// <returns></returns>
        public static DBResult SaveDetail(MsCodeOpStatus headData, List<MsCodeOpStatusDetail> bodyList, string corpid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection Conn = db.CreateConnection())
            {
                Conn.Open();
                // The delete and every insert are passed Conntran, so they all run on Conn and
                // commit or roll back together.
                System.Data.Common.DbTransaction Conntran = Conn.BeginTransaction();
                try
                {
                    #region 先删除明细
                    // Deletion is scoped by OPTYPE and company only. Null values are sent as empty
                    // strings, so they match rows whose columns are empty.
                    System.Data.Common.DbCommand deletCmd = db.GetSqlStringCommand("delete from code_op_status_detail where OPTYPE=@OPTYPE AND CORPID=@CORPID");
                    db.AddInParameter(deletCmd, "@OPTYPE", System.Data.DbType.String, headData.OPTYPE ?? "");
                    db.AddInParameter(deletCmd, "@CORPID", System.Data.DbType.String, corpid ?? "");
                    db.ExecuteNonQuery(deletCmd, Conntran);
                    // One command object is reused for every detail row.
                    System.Data.Common.DbCommand cmd = db.GetSqlStringCommand(@"insert into code_op_status_detail (GID, SerialNo, OPTYPE,STTYPE,OPSTATUS,CORPID,REMARKS) 
                                   values (@GID, @SerialNo, @OPTYPE, @STTYPE,@OPSTATUS,@CORPID,@REMARKS) ");
                    // A null bodyList still commits the delete, leaving the header with no detail
                    // rows.
                    if (bodyList != null)
                    {
                        foreach (MsCodeOpStatusDetail bd in bodyList)
                        {
                            // Parameters are cleared each pass so the reused command does not
                            // accumulate duplicate parameter names.
                            cmd.Parameters.Clear();

                            // Every saved row gets a new GUID, so detail GIDs never survive a
                            // save. For example, with three stored rows and a two-row list, three
                            // rows are deleted and two inserted under fresh GIDs.
                            db.AddInParameter(cmd, "@GID", System.Data.DbType.String, System.Guid.NewGuid().ToString());
                            db.AddInParameter(cmd, "@SerialNo", System.Data.DbType.Int32, bd.SerialNo);
                            // OPTYPE and STTYPE are taken from the header, so whatever values the
                            // detail objects carry are ignored.
                            db.AddInParameter(cmd, "@OPTYPE", System.Data.DbType.String, headData.OPTYPE);
                            db.AddInParameter(cmd, "@STTYPE", System.Data.DbType.String, headData.STTYPE);
                            db.AddInParameter(cmd, "@OPSTATUS", System.Data.DbType.String, bd.OPSTATUS);
                            db.AddInParameter(cmd, "@REMARKS", System.Data.DbType.String, bd.REMARKS);
                            db.AddInParameter(cmd, "@CORPID", System.Data.DbType.String, corpid);
                            db.ExecuteNonQuery(cmd, Conntran);
                        }
                    }
                    #endregion

                    Conntran.Commit();

                }
                catch (Exception)
                {
                    // Any failure in the delete or the inserts undoes all of them. The exception
                    // itself is discarded and only a generic message is returned.
                    Conntran.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            // Success is reported only after Commit has run without throwing.
            dbResult.Success = true;
            dbResult.Message = "保存成功";
            return dbResult;
        }
    }
}
