/*
 * Reads and saves the service items attached to an apply record, and their detail rows, using
 * plain SQL against the default Enterprise Library database. The read methods build a SELECT text,
 * append a caller-supplied WHERE fragment and a sort, then hand the text to a private mapper that
 * turns each row into a model object. SaveDetail replaces the detail rows of one service item
 * inside a single transaction: it inserts new lines, updates existing ones and deletes the rest.
 * The view query joins service items to the apply record and limits rows by a visibility rule that
 * GetRangDAStr builds from the user's authority entry. EscapeSql doubles single quotes in the
 * values that are pasted into SQL text.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpApplyService;
using System.Collections.Generic;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.MsOpApplyServiceDAL
{
    public class MsOpApplyServiceDAL
    {
        /// <summary>
        /// 服务项目列表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        public static List<MsOpApplyService> GetDataList(string strCondition, string userid, string usercode, string orgcode,string sort=null)
        {
            // Builds the head-row query. The strCondition text is inserted as given, so it must
            // already be valid SQL for op_apply_service.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BSNO,OPField,STATUS,OP,INPUTBY,SERVICE,STARTDATETIME,PLANENDTIME");
            strSql.Append(",ENDDATETIME,ENDOP,GID,Remark");
            strSql.Append(" from op_apply_service  "); 
            // A null or empty condition adds no WHERE clause, so every service row is returned.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // When the sort helper returns nothing, the list falls back to OPField order.
            string sortname = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortname))
            {
                strSql.Append(" order by " + sortname);
            }
            else
            {
                strSql.Append(" order by OPField");
            }
            // SetData runs the finished text and maps each row.
            return SetData(strSql);
        }
        /// <summary>
        /// 单条服务项目
        /// </summary>
        /// <param name="condition">查询条件</param>
        public static MsOpApplyService GetData(string condition, string userid, string usercode, string orgcode)
        {
            // Reuses the list query and keeps only its first row. When nothing matches it returns
            // a new empty object, never null, so callers need no null check.
            List<MsOpApplyService> List = GetDataList(condition, userid, usercode, orgcode);
            if (List.Count > 0)
                return List[0];
            else
                return new MsOpApplyService();
        }
        /// <summary>
        /// Opens a reader on the default database and builds one MsOpApplyService per row. Columns
        /// are read by name, so every column named here must appear in the SELECT list.
        /// </summary>
        private static List<MsOpApplyService> SetData(StringBuilder strSql)
        {
            List<MsOpApplyService> List = new List<MsOpApplyService>();
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpApplyService Info = new MsOpApplyService();
                    // Convert.ToString turns DBNull into an empty string, so text fields are never
                    // null after mapping.
                    Info.BSNO = Convert.ToString(reader["BSNO"]);
                    Info.OPFIELD = Convert.ToString(reader["OPField"]);
                    Info.STATUS=Convert.ToString(reader["STATUS"]);
                    // The three time columns are set only when not DBNull. A NULL in the table
                    // leaves the model's default value rather than an empty string.
                    if (reader["STARTDATETIME"] != DBNull.Value) Info.STARTDATETIME = Convert.ToString(reader["STARTDATETIME"]);
                    if (reader["PLANENDTIME"] != DBNull.Value) Info.PLANENDTIME = Convert.ToString(reader["PLANENDTIME"]);
                    if (reader["ENDDATETIME"] != DBNull.Value) Info.ENDDATETIME = Convert.ToString(reader["ENDDATETIME"]);
                    Info.OP = Convert.ToString(reader["OP"]);

                    Info.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    Info.SERVICE = Convert.ToString(reader["SERVICE"]);

                    Info.ENDOP = Convert.ToString(reader["ENDOP"]);
                    
                    Info.GID = Convert.ToString(reader["GID"]);
                    Info.REMARK = Convert.ToString(reader["Remark"]);
                    List.Add(Info);
                }
                // The using block would also dispose the reader. This Close only ends it a little
                // earlier.
                reader.Close();
            }
            return List;
        }
        /// <summary>
        /// 明细
        /// </summary>
        public static List<MsOpApplyServiceDetail> GetBodyList(string strCondition,string sort)
        {
            // Builds the detail-row query. Unlike GetDataList, strCondition must not be null,
            // because Trim is called on it directly.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BSNO,GID,SerialNo,OPField,STATUS,WORK,NOFINISHRESON,STARTDATETIME,PLANENDTIME");
            strSql.Append(",ENDDATETIME,ENDOP,NEXTPLAN,OTADVICE,HELPOP,Remark");
            strSql.Append(" from op_apply_service_detail  ");
            // A condition made only of spaces counts as empty and adds no WHERE clause.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            string sortname = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortname))
            {
                strSql.Append(" order by " + sortname);
            }
            else
            {
                // The default order is SerialNo, so detail lines come back in their numbered
                // sequence.
                strSql.Append(" order by SerialNo");
            }
            return SetBodyData(strSql);
        }
        /// <summary>
        /// Maps each detail row in the same way as SetData, with the extra work-tracking columns.
        /// </summary>
        private static List<MsOpApplyServiceDetail> SetBodyData(StringBuilder strSql)
        {
            List<MsOpApplyServiceDetail> List = new List<MsOpApplyServiceDetail>();
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpApplyServiceDetail Info = new MsOpApplyServiceDetail();
                    Info.BSNO = Convert.ToString(reader["BSNO"]);
                    // SerialNo is converted with Convert.ToDecimal. That call throws on DBNull, so
                    // every row read here must have a SerialNo.
                    Info.SerialNo = Convert.ToDecimal(reader["SerialNo"]);
                    Info.STATUS = Convert.ToString(reader["STATUS"]);
                    Info.OPFIELD = Convert.ToString(reader["OPField"]);
                    Info.WORK= Convert.ToString(reader["WORK"]);
                    
                    if (reader["STARTDATETIME"] != DBNull.Value) Info.STARTDATETIME = Convert.ToString(reader["STARTDATETIME"]);
                    if (reader["PLANENDTIME"] != DBNull.Value) Info.PLANENDTIME = Convert.ToString(reader["PLANENDTIME"]);
                    if (reader["ENDDATETIME"] != DBNull.Value) Info.ENDDATETIME = Convert.ToString(reader["ENDDATETIME"]);
                    Info.NOFINISHRESON= Convert.ToString(reader["NOFINISHRESON"]);
                    Info.NEXTPLAN= Convert.ToString(reader["NEXTPLAN"]);

                    Info.ENDOP = Convert.ToString(reader["ENDOP"]);

                    Info.OTADVICE = Convert.ToString(reader["OTADVICE"]);
                    Info.HELPOP= Convert.ToString(reader["HELPOP"]);

                    Info.REMARK = Convert.ToString(reader["Remark"]);
                    Info.GID = Convert.ToString(reader["GID"]);
                   
                    List.Add(Info);
                }
                reader.Close();
            }
            return List;
        }
        /// <summary>
        /// Makes the stored detail rows of one head (BSNO plus OPField) match bodyList. Lines with
        /// an empty GID are inserted under a new GUID. Lines with a GID update the row that has
        /// that GID. Rows of the same head whose GID is not in the list are deleted. All of this
        /// runs in one transaction, and the method reports the outcome in a DBResult instead of
        /// throwing.
        /// </summary>
        public static DBResult SaveDetail(MsOpApplyService headData, List<MsOpApplyServiceDetail> bodyList)
        {
            DBResult result = new DBResult();
            Database dbase = DatabaseFactory.CreateDatabase();

            using (DbConnection cnn = dbase.CreateConnection())
            {
                cnn.Open();
                // The insert, update and delete all run on this one transaction, so a failure in
                // any of them undoes every earlier step.
                DbTransaction tran = cnn.BeginTransaction();
                try
                {
                    // One insert command and one update command are built once and reused for
                    // every line. Only their parameters are rebuilt for each line.
                    DbCommand cmdInsert = dbase.GetSqlStringCommand(@"insert into op_apply_service_detail (BSNO, SerialNo,OPField,STATUS,WORK,NOFINISHRESON,STARTDATETIME,PLANENDTIME,
                               ENDDATETIME,ENDOP,NEXTPLAN,OTADVICE,HELPOP,Remark,GID) 
                                   values (@BSNO, @SerialNo,@OPField,@STATUS,@WORK,@NOFINISHRESON,@STARTDATETIME,@PLANENDTIME,
                               @ENDDATETIME,@ENDOP,@NEXTPLAN,@OTADVICE,@HELPOP,@Remark,@GID) ");
                    DbCommand cmdUpdate = dbase.GetSqlStringCommand(@"update op_apply_service_detail set BSNO=@BSNO, SerialNo=@SerialNo,OPField=@OPField,STATUS=@STATUS,WORK=@WORK,
                               NOFINISHRESON=@NOFINISHRESON,STARTDATETIME=@STARTDATETIME,PLANENDTIME=@PLANENDTIME,ENDDATETIME=@ENDDATETIME,
                                 ENDOP=@ENDOP,NEXTPLAN=@NEXTPLAN,OTADVICE=@OTADVICE,HELPOP=@HELPOP,Remark=@Remark WHERE GID=@GID ");

                    // strGuidWhere collects the GID of every line that is kept, as a quoted SQL
                    // list for the final delete.
                    string guid = "";
                    // The list starts with a fixed entry so it is never empty; "NOT IN ()" would
                    // be invalid SQL. With two saved lines it ends up as ('1000','g1','g2').
                    string strGuidWhere = "('1000'";
                    // A null bodyList skips the loop. The delete then removes every detail row of
                    // this head whose GID is not '1000'.
                    if (bodyList != null)
                    {
                        foreach (MsOpApplyServiceDetail line in bodyList)
                        {
                            // Only an empty string marks a new line. A non-empty GID, or a null
                            // one, goes down the update branch.
                            if (line.GID == "")
                            {
                                // The new GUID is both the row key and an entry in the keep list,
                                // so the delete below will not remove the row just inserted.
                                guid = Guid.NewGuid().ToString();
                                strGuidWhere = strGuidWhere + ",'" + guid + "'";
                                // The command is reused, so the parameters from the previous line
                                // must be cleared first, or the same names would be added twice.
                                cmdInsert.Parameters.Clear();
                                dbase.AddInParameter(cmdInsert, "@BSNO", DbType.String, headData.BSNO);
                                // SerialNo is sent as Int32, so any fraction in the decimal value
                                // is not kept.
                                dbase.AddInParameter(cmdInsert, "@SerialNo", DbType.Int32, line.SerialNo);
                                // BSNO and OPField always come from the head, not the line, so
                                // every saved line belongs to the head being saved.
                                dbase.AddInParameter(cmdInsert, "@OPField", DbType.String,headData.OPFIELD);
                                dbase.AddInParameter(cmdInsert, "@STATUS", DbType.String, line.STATUS);
                                dbase.AddInParameter(cmdInsert, "@WORK", DbType.String, line.WORK);

                                dbase.AddInParameter(cmdInsert, "@NOFINISHRESON", DbType.String, line.NOFINISHRESON);

                                // A null time is passed through as-is. A string with 'T' after its
                                // second character has every 'T' replaced by a space, so
                                // "yyyy-MM-ddTHH:mm:ss" is stored as "yyyy-MM-dd HH:mm:ss".
                                // Strings with no 'T' (IndexOf gives -1) are passed unchanged.
                                if (line.STARTDATETIME == null)
                                {
                                    dbase.AddInParameter(cmdInsert, "@STARTDATETIME", DbType.String, line.STARTDATETIME);
                                }
                                else
                                {
                                    if (line.STARTDATETIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdInsert, "@STARTDATETIME", DbType.String, line.STARTDATETIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdInsert, "@STARTDATETIME", DbType.String, line.STARTDATETIME);
                                    }
                                }
                                // Same 'T'-to-space rule as STARTDATETIME, applied to the planned
                                // end time.
                                if (line.PLANENDTIME == null)
                                {
                                    dbase.AddInParameter(cmdInsert, "@PLANENDTIME", DbType.String, line.PLANENDTIME);
                                }
                                else
                                {
                                    if (line.PLANENDTIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdInsert, "@PLANENDTIME", DbType.String, line.PLANENDTIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdInsert, "@PLANENDTIME", DbType.String, line.PLANENDTIME);
                                    }
                                }
                                // Same 'T'-to-space rule, applied to the actual end time.
                                if (line.ENDDATETIME == null)
                                {
                                    dbase.AddInParameter(cmdInsert, "@ENDDATETIME", DbType.String, line.ENDDATETIME);
                                }
                                else
                                {
                                    if (line.ENDDATETIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdInsert, "@ENDDATETIME", DbType.String, line.ENDDATETIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdInsert, "@ENDDATETIME", DbType.String, line.ENDDATETIME);
                                    }
                                }
                                dbase.AddInParameter(cmdInsert, "@ENDOP", DbType.String, line.ENDOP);
                                dbase.AddInParameter(cmdInsert, "@NEXTPLAN", DbType.String, line.NEXTPLAN);
                                dbase.AddInParameter(cmdInsert, "@OTADVICE", DbType.String, line.OTADVICE);
                                dbase.AddInParameter(cmdInsert, "@HELPOP", DbType.String, line.HELPOP);
                                dbase.AddInParameter(cmdInsert, "@Remark", DbType.String, line.REMARK);
                                // The GID parameter is the freshly generated GUID. Nothing is ever
                                // taken from the line's own GID on insert.
                                dbase.AddInParameter(cmdInsert, "@GID", DbType.String, guid);
                                dbase.ExecuteNonQuery(cmdInsert, tran);
                            }
                            else
                            {
                                
                                // The update command is also reused, so its parameters are cleared
                                // before each line.
                                cmdUpdate.Parameters.Clear();
                                // An existing GID is pasted into the keep list as text, so its
                                // single quotes are doubled first.
                                strGuidWhere = strGuidWhere + ",'" + EscapeSql(line.GID) + "'";
                                // The update also rewrites BSNO and OPField from the head, and it
                                // matches the row by GID alone.
                                dbase.AddInParameter(cmdUpdate, "@BSNO", DbType.String, headData.BSNO);
                                dbase.AddInParameter(cmdUpdate, "@SerialNo", DbType.Int32, line.SerialNo);
                                dbase.AddInParameter(cmdUpdate, "@OPField", DbType.String, headData.OPFIELD);
                                dbase.AddInParameter(cmdUpdate, "@STATUS", DbType.String,line.STATUS);
                          
                                dbase.AddInParameter(cmdUpdate, "@WORK", DbType.String, line.WORK);

                                dbase.AddInParameter(cmdUpdate, "@NOFINISHRESON", DbType.String, line.NOFINISHRESON);


                                if (line.STARTDATETIME == null)
                                {
                                    dbase.AddInParameter(cmdUpdate, "@STARTDATETIME", DbType.String, line.STARTDATETIME);
                                }
                                else
                                {
                                    // Same 'T'-to-space rule as on insert, so updated rows store
                                    // times in the same form.
                                    if (line.STARTDATETIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@STARTDATETIME", DbType.String, line.STARTDATETIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@STARTDATETIME", DbType.String, line.STARTDATETIME);
                                    }
                                }
                                if (line.PLANENDTIME == null)
                                {
                                    dbase.AddInParameter(cmdUpdate, "@PLANENDTIME", DbType.String, line.PLANENDTIME);
                                }
                                else
                                {
                                    if (line.PLANENDTIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@PLANENDTIME", DbType.String, line.PLANENDTIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@PLANENDTIME", DbType.String, line.PLANENDTIME);
                                    }
                                }
                                if (line.ENDDATETIME == null)
                                {
                                    dbase.AddInParameter(cmdUpdate, "@ENDDATETIME", DbType.String, line.ENDDATETIME);
                                }
                                else
                                {
                                    if (line.ENDDATETIME.ToString().IndexOf('T') > 1)
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@ENDDATETIME", DbType.String, line.ENDDATETIME.ToString().Replace('T', ' '));
                                    }
                                    else
                                    {
                                        dbase.AddInParameter(cmdUpdate, "@ENDDATETIME", DbType.String, line.ENDDATETIME);
                                    }
                                }
                                dbase.AddInParameter(cmdUpdate, "@ENDOP", DbType.String, line.ENDOP);
                                dbase.AddInParameter(cmdUpdate, "@NEXTPLAN", DbType.String, line.NEXTPLAN);
                                dbase.AddInParameter(cmdUpdate, "@OTADVICE", DbType.String, line.OTADVICE);
                                dbase.AddInParameter(cmdUpdate, "@HELPOP", DbType.String, line.HELPOP);
                                dbase.AddInParameter(cmdUpdate, "@Remark", DbType.String, line.REMARK);
                                // GID appears only in the WHERE clause. It selects the row to
                                // change and is never changed itself.
                                dbase.AddInParameter(cmdUpdate, "@GID", DbType.String, line.GID);
                                // If no row has this GID, the update changes nothing and no error
                                // is raised. The line is still kept out of the delete.
                                dbase.ExecuteNonQuery(cmdUpdate, tran);
                            }
                        }
                    }
                    // Closes the keep list after the last line has been added.
                    strGuidWhere = strGuidWhere + ")";
                    // Only rows of this head (BSNO and OPField) are deleted. Detail rows of other
                    // service items under the same BSNO are not touched.
                    DbCommand cmdDelete = dbase.GetSqlStringCommand("delete from op_apply_service_detail where BSNO=@BSNO AND OPField=@OPField AND GID NOT IN " + strGuidWhere);
                    dbase.AddInParameter(cmdDelete, "@BSNO", DbType.String, headData.BSNO);
                    dbase.AddInParameter(cmdDelete, "@OPField", DbType.String, headData.OPFIELD);
                    dbase.ExecuteNonQuery(cmdDelete, tran);
                    // Commit runs only after insert, update and delete have all succeeded.
                    tran.Commit();
                }
                catch (Exception)
                {

                    // Any exception undoes the whole save and returns a failure result whose
                    // message asks the user to retry or contact the administrator. The exception
                    // itself is not passed on.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // Success is reported only when the using block was left without an exception.
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        /// <summary>
        /// 服务项目与业务信息视图
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        public static List<MsOpApplyServiceView> GetDataViewList(string strCondition, string userid, string username, string companyid, string sort = null)
        {
            // Builds a UNION of two queries over service items joined to their apply record. The
            // first half returns items where the current user appears as HELPOP on a detail line.
            // The second half returns items allowed by the user's visibility rule. strpower is the
            // WHERE fragment for that rule, built from the user's authority row.
            string strpower = GetRangDAStr("index",userid, username, companyid);


            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("S.BSNO,S.OPField,S.STATUS,S.OP,S.INPUTBY,S.SERVICE,S.STARTDATETIME,S.PLANENDTIME");
            strSql.Append(",S.ENDDATETIME,S.ENDOP,S.GID,S.Remark");
            // SERVICETYPE is a correlated subquery that takes the SERVICENAME of the OPTYPE '5'
            // code row for this OPField. It must match at most one row, or the query fails.
            strSql.Append(",(SELECT SERVICENAME from code_op_service where OPField=S.OPField AND OPTYPE='5') AS SERVICETYPE ");
            strSql.Append(",A.BsStatus,A.FeeStatus,A.BsDate,A.AccDate,A.Mblno,A.CustNo");
            strSql.Append(",A.CustomerName,A.BsType,A.Vessel,A.VoyNo,A.ETD,A.ETA,A.PORTLOAD,A.PORTDISCHARGE");
            strSql.Append(",A.INPUTBY AS AINPUTBY,A.OP AS AOP,A.SALE,A.CUSTOMSER,A.BSSOURCE,A.BSSOURCEDETAIL");
            strSql.Append(",A.CORPID,A.SALEDEPT,A.PKGS,A.KGS,A.NETWEIGHT,A.CBM");
            strSql.Append(",A.CUSTOMNO,A.CUSTOMDATE,A.INSPECTIONNO,A.INSPECTIONDATE,A.INVNO,A.CONTRACTNO,A.ARCOUNTRY,A.GOODSOURCE");
            strSql.Append(",A.DOCNO,A.TRADETYPE,A.BOOKNO,A.BYCUSTOM,A.ENTERPID,A.ENTERP");
            // The lock flags are also returned as text: 1 gives the "locked" label, and any other
            // value, NULL included, gives "not locked".
            strSql.Append(",(CASE A.BsStatus WHEN 1 THEN '已锁定' else '未锁定' end) as bsstatusref  ");
            strSql.Append(",(CASE A.FeeStatus WHEN 1 THEN '已锁定' else '未锁定' end) as feestatusref  ");
            strSql.Append(" from op_apply_service s left join OP_APPLY A on (s.bsno=A.bsno) ");
            // This join is needed only to test HELPOP. An item with several matching detail lines
            // yields repeated rows, and UNION later merges them.
            strSql.Append(" left join op_apply_service_detail d on (d.bsno=A.bsno and d.OPField=s.OPField) ");


            // The user name is quoted with doubled single quotes. The caller's condition is added
            // to this half as well, joined with AND.
            strSql.Append(" where d.HELPOP='" + EscapeSql(username) + "' ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            // UNION, not UNION ALL, so a row found by both halves appears only once. Both SELECT
            // lists must keep the same columns in the same order.
            strSql.Append("UNION ");

            
            strSql.Append("SELECT ");
            strSql.Append("S.BSNO,S.OPField,S.STATUS,S.OP,S.INPUTBY,S.SERVICE,S.STARTDATETIME,S.PLANENDTIME");
            strSql.Append(",S.ENDDATETIME,S.ENDOP,S.GID,S.Remark");
            strSql.Append(",(SELECT SERVICENAME from code_op_service where OPField=S.OPField AND OPTYPE='5') AS SERVICETYPE ");
            strSql.Append(",A.BsStatus,A.FeeStatus,A.BsDate,A.AccDate,A.Mblno,A.CustNo");
            strSql.Append(",A.CustomerName,A.BsType,A.Vessel,A.VoyNo,A.ETD,A.ETA,A.PORTLOAD,A.PORTDISCHARGE");
            strSql.Append(",A.INPUTBY AS AINPUTBY,A.OP AS AOP,A.SALE,A.CUSTOMSER,A.BSSOURCE,A.BSSOURCEDETAIL");
            strSql.Append(",A.CORPID,A.SALEDEPT,A.PKGS,A.KGS,A.NETWEIGHT,A.CBM");
            strSql.Append(",A.CUSTOMNO,A.CUSTOMDATE,A.INSPECTIONNO,A.INSPECTIONDATE,A.INVNO,A.CONTRACTNO,A.ARCOUNTRY,A.GOODSOURCE");
            strSql.Append(",A.DOCNO,A.TRADETYPE,A.BOOKNO,A.BYCUSTOM,A.ENTERPID,A.ENTERP");
            strSql.Append(",(CASE A.BsStatus WHEN 1 THEN '已锁定' else '未锁定' end) as bsstatusref  ");
            strSql.Append(",(CASE A.FeeStatus WHEN 1 THEN '已锁定' else '未锁定' end) as feestatusref  ");
            // The second half has no detail join, so it has one row per service item and apply
            // record pair.
            strSql.Append(" from op_apply_service s left join OP_APPLY A on (s.bsno=A.bsno) ");
            // The caller's condition and the visibility fragment are joined with AND. When only
            // one of them is present, that one is used alone.
            if (!string.IsNullOrEmpty(strpower))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strpower;
                }
                else
                {
                    strCondition = strpower;
                }
    
            }
            // The extra A.bsno test drops service items with no matching apply record.
            // strCondition is always non-empty after this step, so the WHERE below is always
            // added.
            if (!string.IsNullOrEmpty(strCondition)){strCondition += " and A.bsno is not null ";}
            else{strCondition = " A.bsno is not null ";}
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // The ORDER BY comes after the second half and sorts the whole union. Its default is
            // S.OPField.
            string sortname = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortname))
            {
                strSql.Append(" order by " + sortname);
            }
            else
            {
                strSql.Append(" order by S.OPField");
            }
            return SetViewData(strSql);
        }
        /// <summary>
        /// 单条服务项目视图
        /// </summary>
        /// <param name="condition">查询条件</param>
        public static MsOpApplyServiceView GetViewData(string condition, string userid, string usercode, string orgcode)
        {
            // Returns the first view row, or a new empty view object when nothing matches. The
            // third and fourth arguments are passed on as the user name and company id.
            List<MsOpApplyServiceView> List = GetDataViewList(condition, userid, usercode, orgcode);
            if (List.Count > 0)
                return List[0];
            else
                return new MsOpApplyServiceView();
        }
        /// <summary>
        /// Maps the union rows into view objects. It reads the same service columns as SetData plus
        /// the apply-record columns, using their aliases where the names clash.
        /// </summary>
        private static List<MsOpApplyServiceView> SetViewData(StringBuilder strSql)
        {
            List<MsOpApplyServiceView> List = new List<MsOpApplyServiceView>();
            Database dbase = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbase.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpApplyServiceView Info = new MsOpApplyServiceView();
                    Info.BSNO = Convert.ToString(reader["BSNO"]);
                    Info.OPFIELD = Convert.ToString(reader["OPField"]);
                    Info.STATUS = Convert.ToString(reader["STATUS"]);
                    if (reader["STARTDATETIME"] != DBNull.Value) Info.STARTDATETIME = Convert.ToString(reader["STARTDATETIME"]);
                    if (reader["PLANENDTIME"] != DBNull.Value) Info.PLANENDTIME = Convert.ToString(reader["PLANENDTIME"]);
                    if (reader["ENDDATETIME"] != DBNull.Value) Info.ENDDATETIME = Convert.ToString(reader["ENDDATETIME"]);
                    Info.OP = Convert.ToString(reader["OP"]);

                    Info.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    Info.SERVICE = Convert.ToString(reader["SERVICE"]);

                    Info.ENDOP = Convert.ToString(reader["ENDOP"]);

                    Info.GID = Convert.ToString(reader["GID"]);
                    Info.REMARK = Convert.ToString(reader["Remark"]);
                    Info.SERVICETYPE = Convert.ToString(reader["SERVICETYPE"]);
                    // The lock flags go through Convert.ToBoolean, which accepts the bit value but
                    // throws on DBNull. Rows reaching here need a non-NULL BsStatus and FeeStatus.
                    Info.BSSTATUS = Convert.ToBoolean(reader["BSSTATUS"]);
                    Info.FEESTATUS = Convert.ToBoolean(reader["FEESTATUS"]);
                    Info.BSSTATUSREF = Convert.ToString(reader["BSSTATUSREF"]);
                    Info.FEESTATUSREF = Convert.ToString(reader["FEESTATUSREF"]);
                    // BsDate is the only apply-record date kept as a DateTime, and it is set only
                    // when not NULL. The other dates are kept as strings.
                    if (reader["BSDATE"] != DBNull.Value) Info.BSDATE = Convert.ToDateTime(reader["BSDATE"]);
                    Info.ETD = Convert.ToString(reader["ETD"]);
                    Info.ETA = Convert.ToString(reader["ETA"]);
                    Info.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    Info.MBLNO = Convert.ToString(reader["MBLNO"]);
                    Info.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    Info.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    Info.BSTYPE = Convert.ToString(reader["BSTYPE"]);
                    Info.VESSEL = Convert.ToString(reader["VESSEL"]);
                    Info.VOYNO = Convert.ToString(reader["VOYNO"]);
                    Info.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    Info.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    Info.AINPUTBY = Convert.ToString(reader["AINPUTBY"]);
                    Info.AOP = Convert.ToString(reader["AOP"]);
                    Info.SALE = Convert.ToString(reader["SALE"]);
                    Info.CUSTOMSER = Convert.ToString(reader["CUSTOMSER"]);
                    Info.BSSOURCE = Convert.ToString(reader["BSSOURCE"]);
                    Info.BSSOURCEDETAIL = Convert.ToString(reader["BSSOURCEDETAIL"]);
                    Info.CORPID = Convert.ToString(reader["CORPID"]);
                    Info.SALEDEPT = Convert.ToString(reader["SALEDEPT"]);
                    Info.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    Info.CUSTOMDATE = Convert.ToString(reader["CUSTOMDATE"]);
                    Info.INSPECTIONNO = Convert.ToString(reader["INSPECTIONNO"]);
                    Info.INSPECTIONDATE = Convert.ToString(reader["INSPECTIONDATE"]);
                    Info.INVNO = Convert.ToString(reader["INVNO"]);
                    Info.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    Info.ARCOUNTRY = Convert.ToString(reader["ARCOUNTRY"]);
                    Info.GOODSOURCE = Convert.ToString(reader["GOODSOURCE"]);
                    Info.DOCNO = Convert.ToString(reader["DOCNO"]);
                    Info.TRADETYPE = Convert.ToString(reader["TRADETYPE"]);
                    Info.REMARK = Convert.ToString(reader["REMARK"]);
                    Info.BOOKNO = Convert.ToString(reader["BOOKNO"]);
                    Info.BYCUSTOM = Convert.ToString(reader["BYCUSTOM"]);
                    Info.ENTERPID = Convert.ToString(reader["ENTERPID"]);
                    Info.ENTERP = Convert.ToString(reader["ENTERP"]);
                    
                    
                    List.Add(Info);
                }
                reader.Close();
            }
            return List;
        }
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Turns the user's visible range for modOpApplyService into a WHERE fragment on S.OP.
            // The tb argument does not affect the result.
            string strda = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // USERID is sent as a parameter, and a null userid becomes an empty string, which
            // matches no user.
            strSql.Append("  where [NAME]='modOpApplyService' and USERID=@USERID and ISDELETE=0");
            // When no authority row is found, both ranges stay "4", so a user with no entry is
            // limited to their own items.
            string wvrange = "4";
            string woperrange = "4";

            Database dbase = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = dbase.GetSqlStringCommand(strSql.ToString());
            dbase.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = dbase.ExecuteReader(cmdRange))
            {
                // Only the first matching row is read. The break stops the loop, so further rows
                // are ignored.
                while (reader.Read())
                {
                    wvrange = Convert.ToString(reader["VISIBLERANGE"]);
                    woperrange = Convert.ToString(reader["OPERATERANGE"]);
                    break;

                }
                reader.Close();            
            }

            // Ranges "4" and "3" give the same rule: only items whose OP equals the user's name.
            // For example, a user named Li with range 3 gets S.OP='Li'.
            if (wvrange == "4")
            {
                strda = "S.OP='" + EscapeSql(username) + "'";
            }
            else if (wvrange == "3")
            {
                strda = "S.OP='" + EscapeSql(username) + "'";
            }
            else if (wvrange == "2")
            {
                // Range "2" looks up the user's department name and allows items whose OP is the
                // display name of a user in the same company and the same department.
                CalbeRo.EntityDA.RangeDA Einfao = new CalbeRo.EntityDA.RangeDA();
                string deptname = Einfao.GetDEPTNAME(userid);
                strda = " S.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(deptname) + "'))";
            }
            else if (wvrange == "1")
            {
                // Range "1" allows items whose OP is the display name of any user linked to the
                // given company.
                strda = " S.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) ";
            }
            else if (wvrange == "0")
            {
                // Range "0" returns an always-true condition, so it adds no limit.
                strda = " 1=1 ";
            }
            return strda;
        }
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: O'Neil becomes
        /// O''Neil. A null value stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
