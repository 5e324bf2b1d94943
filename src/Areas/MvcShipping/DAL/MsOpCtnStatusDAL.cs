/*
 * Reads, saves, bulk-edits and deletes container master rows in container_info and container
 * movement rows in container_business, and imports single movement records. Each public method
 * opens its own database through DatabaseFactory, so nothing is shared between calls. Reads build
 * SELECT text, add optional WHERE text from the caller and pass it to a private mapper that turns
 * reader rows into model objects. Writes run in one transaction per call, roll back on any
 * exception and report through a DBResult or a message string. The static helpers at the end turn
 * imported text into the codes and formats stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpCtnStatus;
using System.Data.Common;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.MvcShipping.DAL
{
    public class MsOpCtnStatusDAL
    {
        /// <summary>
        /// Returns container master rows ordered by cntrid. strCondition is appended unchanged
        /// after WHERE, so it must be a complete SQL predicate over container_info columns. A null
        /// or empty string returns every row.
        /// </summary>
        public static List<MsCtn> GetCtnList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("[cntrid],[cntrno],[cntrowner],[cntype],[cnsource],[buytime],[rent_begintime],[rent_endtime]");
            strSql.Append(",[status],[position],[positionName],[REMARK],[vessel],[Voyage],beginpostion");
            // Turns status codes 1 to 7 into display labels. Any other code, or NULL, yields NULL,
            // which SetData reads as an empty string. getStatus maps the same labels back to these
            // codes, so the two lists must stay in step.
            strSql.Append(",(case when status=1 then '可用' when status=2 then '已用' when status=3 then '维修' when status=4 then '停用' when status=5 then '退租'  when status=6 then '灭失'  when status=7 then '卖出' end) statusref");
            // Scalar subqueries resolve the position and start port ids to names from
            // code_disport. If no port matches, the name is NULL. If more than one row matches,
            // the query fails instead of picking one.
            strSql.Append(",(select cname from code_disport where portid=container_info.position) positioncname");
            strSql.Append(",(select cname from code_disport where portid=container_info.beginpostion) beginpostionref");
            strSql.Append(" from container_info  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The ordering makes GetData return the row with the lowest cntrid when several rows
            // match.
            strSql.Append(" order by cntrid  ");
            return SetData(strSql);
        }

        /// <summary>
        /// 根据条件查询一条记录
        /// </summary>
        /// <returns></returns>
        public static MsCtn GetData(string condition)
        {
            // Runs the full list query and keeps only the first row. When nothing matches, it
            // returns a new empty MsCtn rather than null, so callers cannot test for null to
            // detect a miss.
            List<MsCtn> dataList = GetCtnList(condition);
            if (dataList.Count > 0)
                return dataList[0];
            else
                return new MsCtn();
        }

        /// <summary>
        /// 查询结果集重新封装
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtn> SetData(StringBuilder strSql)
        {
            List<MsCtn> dataList = new List<MsCtn>();

            // The reader is consumed row by row and closed before the list is returned, so callers
            // get a detached list.
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbWeb.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCtn data = new MsCtn();
                    // cntrid is converted without a DBNull check, so the column must hold a value
                    // for the row to map.
                    data.cntrid = Convert.ToInt32(reader["cntrid"]);
                    data.cntrno = Convert.ToString(reader["cntrno"]);
                    data.cntrowner = Convert.ToString(reader["cntrowner"]);
                    data.cntype = Convert.ToString(reader["cntype"]);
                    data.cnsource = Convert.ToString(reader["cnsource"]);
                    // Each date is set only when the column is non-null. The "{0:d}" short-date
                    // pattern follows the current culture, so this text can differ from the fixed
                    // yyyy-MM-dd used for etd in SetStatusData.
                    if (reader["buytime"] != DBNull.Value)
                        data.buytime = String.Format("{0:d}", (Convert.ToDateTime(reader["buytime"])));    //日期  
                    if (reader["rent_begintime"] != DBNull.Value)
                        data.rent_begintime = String.Format("{0:d}", (Convert.ToDateTime(reader["rent_begintime"])));    //日期  
                    if (reader["rent_endtime"] != DBNull.Value)
                        data.rent_endtime = String.Format("{0:d}", (Convert.ToDateTime(reader["rent_endtime"])));    //日期
                    // A NULL status leaves the property at its default. ModifyCtn treats a status
                    // of 0 as "leave unchanged".
                    if (reader["status"] != DBNull.Value)
                        data.status = Convert.ToInt16(reader["status"]);
                    // Convert.ToString turns DBNull into an empty string, so these text properties
                    // come back empty rather than null for NULL columns.
                    data.statusref = Convert.ToString(reader["statusref"]);
                    data.position = Convert.ToString(reader["position"]);
                    data.positioncname = Convert.ToString(reader["positioncname"]);
                    // positionname holds the stored positionName column, while positioncname holds
                    // the name looked up from code_disport.
                    data.positionname = Convert.ToString(reader["positionName"]);
                    data.REMARK = Convert.ToString(reader["REMARK"]);
                    data.vessel = Convert.ToString(reader["vessel"]);
                    data.voyage = Convert.ToString(reader["Voyage"]);
                    data.beginpostion = Convert.ToString(reader["beginpostion"]);
                    data.beginpostionref = Convert.ToString(reader["beginpostionref"]);
                    dataList.Add(data);
                }
                reader.Close();
            }

            return dataList;

        }


        /// <summary>
        /// Inserts or updates one container row inside a transaction. Any exception rolls the
        /// transaction back and returns Success false with a fixed message, so the exception detail
        /// is not returned.
        /// </summary>
        public static DBResult SaveCtn(MsCtn Ctn)
        {
            DBResult dResult = new DBResult();

            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (DbConnection cnWeb = dbWeb.CreateConnection())
            {
                cnWeb.Open();
                DbTransaction tnWeb = cnWeb.BeginTransaction();
                try
                {
                    // Counts rows that already use this container number. The count runs on a
                    // separate connection outside the transaction.
                    int rdid = GetRdCtn(Ctn.cntrno);
                    // Inserts only when the number is unused and the object has no id. Otherwise
                    // it updates by cntrid. For example, a new object with cntrid 0 whose number
                    // already exists gets a count of 1 and falls into the update branch, which
                    // matches on cntrid 0.
                    if (rdid == 0 && Ctn.cntrid == 0)
                    {
                        DbCommand cmdInsert = dbWeb.GetSqlStringCommand(
                        "insert into container_info (cntrno,cntrowner,cntype,cnsource,buytime,rent_begintime,rent_endtime,status,position,vessel,voyage,positionName,REMARK,beginpostion) \r\n"
                       + "                                   values (@cntrno,@cntrowner,@cntype,@cnsource,@buytime,@rent_begintime,@rent_endtime,@status,@position,@vessel,@voyage,@positionName,@REMARK,@beginpostion) ");
                        cmdInsert.Parameters.Clear();
                        dbWeb.AddInParameter(cmdInsert, "@cntrno", DbType.String, Ctn.cntrno);
                        dbWeb.AddInParameter(cmdInsert, "@cntrowner", DbType.String, Ctn.cntrowner);
                        dbWeb.AddInParameter(cmdInsert, "@cntype", DbType.String, Ctn.cntype);
                        dbWeb.AddInParameter(cmdInsert, "@cnsource", DbType.String, Ctn.cnsource);
                        dbWeb.AddInParameter(cmdInsert, "@buytime", DbType.String, Ctn.buytime);
                        dbWeb.AddInParameter(cmdInsert, "@rent_begintime", DbType.String, Ctn.rent_begintime);
                        dbWeb.AddInParameter(cmdInsert, "@rent_endtime", DbType.String, Ctn.rent_endtime);
                        dbWeb.AddInParameter(cmdInsert, "@status", DbType.Int16, Ctn.status);
                        dbWeb.AddInParameter(cmdInsert, "@position", DbType.String, Ctn.position);
                        dbWeb.AddInParameter(cmdInsert, "@vessel", DbType.String, Ctn.vessel);
                        dbWeb.AddInParameter(cmdInsert, "@voyage", DbType.String, Ctn.voyage);
                        dbWeb.AddInParameter(cmdInsert, "@positionName", DbType.String, Ctn.positionname);
                        dbWeb.AddInParameter(cmdInsert, "@REMARK", DbType.String, Ctn.REMARK);
                        dbWeb.AddInParameter(cmdInsert, "@beginpostion", DbType.String, Ctn.beginpostion);
                        // Runs on the open transaction, so the new row becomes visible only after
                        // the Commit below.
                        dbWeb.ExecuteNonQuery(cmdInsert, tnWeb);
                    }
                    else
                    {
                        DbCommand cmdUpdate = dbWeb.GetSqlStringCommand("update container_info set cntrno=@cntrno,cntrowner=@cntrowner,cntype=@cntype,cnsource=@cnsource,\r\n"
                         + "                               buytime=@buytime,rent_begintime=@rent_begintime,rent_endtime=@rent_endtime,status=@status,position=@position,\r\n"
                         + "                               vessel=@vessel,voyage=@voyage,positionName=@positionName,REMARK=@REMARK,beginpostion=@beginpostion where cntrid=@cntrid");
                        cmdUpdate.Parameters.Clear();
                        // The update overwrites every listed column from the object, so properties
                        // left null or empty replace the stored values as well.
                        dbWeb.AddInParameter(cmdUpdate, "@cntrid", DbType.String, Ctn.cntrid);
                        dbWeb.AddInParameter(cmdUpdate, "@cntrno", DbType.String, Ctn.cntrno);
                        dbWeb.AddInParameter(cmdUpdate, "@cntrowner", DbType.String, Ctn.cntrowner);
                        dbWeb.AddInParameter(cmdUpdate, "@cntype", DbType.String, Ctn.cntype);
                        dbWeb.AddInParameter(cmdUpdate, "@cnsource", DbType.String, Ctn.cnsource);
                        dbWeb.AddInParameter(cmdUpdate, "@buytime", DbType.String, Ctn.buytime);
                        dbWeb.AddInParameter(cmdUpdate, "@rent_begintime", DbType.String, Ctn.rent_begintime);
                        dbWeb.AddInParameter(cmdUpdate, "@rent_endtime", DbType.String, Ctn.rent_endtime);
                        dbWeb.AddInParameter(cmdUpdate, "@status", DbType.Int16, Ctn.status);
                        dbWeb.AddInParameter(cmdUpdate, "@position", DbType.String, Ctn.position);
                        dbWeb.AddInParameter(cmdUpdate, "@vessel", DbType.String, Ctn.vessel);
                        dbWeb.AddInParameter(cmdUpdate, "@voyage", DbType.String, Ctn.voyage);
                        dbWeb.AddInParameter(cmdUpdate, "@positionName", DbType.String, Ctn.positionname);
                        dbWeb.AddInParameter(cmdUpdate, "@REMARK", DbType.String, Ctn.REMARK);
                        dbWeb.AddInParameter(cmdUpdate, "@beginpostion", DbType.String, Ctn.beginpostion);
                        dbWeb.ExecuteNonQuery(cmdUpdate, tnWeb);
                    }
                    // Commit is reached only after the chosen insert or update has run without
                    // throwing.
                    tnWeb.Commit();
                }
                catch (Exception)
                {
                    // Rollback undoes the insert or update. Returning here skips the success
                    // result set after the using block.
                    tnWeb.Rollback();
                    dResult.Success = false;
                    dResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dResult;
                }
            }

            // Reached only after a commit. The using block has already closed the connection.
            dResult.Success = true;
            dResult.Message = "保存成功" + dResult.Message;
            return dResult;
        }
        /// <summary>
        /// Returns how many rows hold the given container number, not a row id. A null number is
        /// sent as an empty string, so the command always has a value for the placeholder.
        /// </summary>
        public static int GetRdCtn(string CtnNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT Count(cntrno) AS CT from container_info where cntrno=@cntrno");
            int rdid = 0;
            Database dbWeb = DatabaseFactory.CreateDatabase();
            DbCommand cmdCount = dbWeb.GetSqlStringCommand(strSql.ToString());
            dbWeb.AddInParameter(cmdCount, "@cntrno", DbType.String, CtnNo ?? string.Empty);
            using (IDataReader reader = dbWeb.ExecuteReader(cmdCount))
            {
                // The aggregate query yields exactly one row, so the loop body runs once and rdid
                // keeps 0 only if the reader returns nothing.
                while (reader.Read())
                {
                    rdid = Convert.ToInt16(reader["CT"]);
                }
                reader.Close();
            }
            return rdid;
        }

        /// <summary>
        /// Deletes container rows by cntrid, all in one transaction. If any delete throws, every
        /// earlier delete in the list is undone. A null or empty list commits nothing and still
        /// reports success.
        /// </summary>
        public static DBResult DeleteCtn(List<MsCtn> bodyList)
        {
            DBResult dResult = new DBResult();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (DbConnection cnWeb = dbWeb.CreateConnection())
            {
                cnWeb.Open();
                DbTransaction tnWeb = cnWeb.BeginTransaction();
                try
                {
                    // One command is reused for every item, so the parameters are cleared before
                    // each row to avoid adding a second @cntrid.
                    DbCommand cmdInsert = dbWeb.GetSqlStringCommand(@"delete from container_info where cntrid=@cntrid ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            cmdInsert.Parameters.Clear();
                            dbWeb.AddInParameter(cmdInsert, "@cntrid", DbType.String, item.cntrid);
                            dbWeb.ExecuteNonQuery(cmdInsert, tnWeb);
                        }
                    }
                    tnWeb.Commit();
                }
                catch (Exception)
                {
                    tnWeb.Rollback();
                    dResult.Success = false;
                    dResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dResult;
                }
            }
            dResult.Success = true;
            dResult.Message = "删除成功" + dResult.Message;
            return dResult;
        }

        /// <summary>
        /// Returns container movement rows, newest first. strCondition is appended raw after WHERE,
        /// just as in GetCtnList. The source and size come from container_info, matched by box
        /// number. A box number with no master row leaves both NULL, and they map to empty strings.
        /// </summary>
        public static List<MsCtnStatus> GetDataStatusList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("[b_id],[box_no],[blno],[vessel],[voyage],[etd],[reachtime],[opertime]");
            strSql.Append(",[state],[position],[operman],[fobport],[Remarks],ONEWAY");
            // Only states 1 and 2 get a label, which are the codes setFE produces from E and F.
            // Any other state yields an empty stateref.
            strSql.Append(",(case when state=1 then '空箱' when state=2 then '重箱' end) stateref");
            strSql.Append(",(select port from code_disport where portid=container_business.fobport) fobportname");
            strSql.Append(",(select port from code_disport where portid=container_business.position) positionname");
            strSql.Append(",(select cnsource from container_info where cntrno=container_business.box_no) cnsource");
            strSql.Append(",(select cntype from container_info where cntrno=container_business.box_no) cntrsize");
            strSql.Append(" from container_business  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorting by etd descending, then b_id descending, makes GetStatusData return the
            // latest departure. When departures tie, the newest b_id comes first.
            strSql.Append(" order by etd desc,b_id desc ");
            return SetStatusData(strSql);
        }

        /// <summary>
        /// 根据条件查询一条记录
        /// </summary>
        /// <returns></returns>
        public static MsCtnStatus GetStatusData(string condition)
        {
            // Returns the first row of the sorted list, or a new empty MsCtnStatus when nothing
            // matches, never null.
            List<MsCtnStatus> dataList = GetDataStatusList(condition);
            if (dataList.Count > 0)
                return dataList[0];
            else
                return new MsCtnStatus();
        }

        /// <summary>
        /// 查询结果集重新封装
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsCtnStatus> SetStatusData(StringBuilder strSql)
        {
            List<MsCtnStatus> dataList = new List<MsCtnStatus>();

            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbWeb.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsCtnStatus data = new MsCtnStatus();
                    data.b_id = Convert.ToInt32(reader["b_id"]);
                    data.box_no = Convert.ToString(reader["box_no"]);
                    data.blno = Convert.ToString(reader["blno"]);
                    data.vessel = Convert.ToString(reader["vessel"]);
                    data.voyage = Convert.ToString(reader["voyage"]);
                    // etd and reachtime use a fixed yyyy-MM-dd pattern, while opertime uses the
                    // culture's short date. The forms can therefore differ within one object.
                    if (reader["etd"] != DBNull.Value)
                        data.etd = Convert.ToDateTime(reader["etd"]).ToString("yyyy-MM-dd");    //日期
                    if (reader["reachtime"] != DBNull.Value)
                        data.reachtime = Convert.ToDateTime(reader["reachtime"]).ToString("yyyy-MM-dd");    //日期  
                    if (reader["opertime"] != DBNull.Value)
                        data.opertime = String.Format("{0:d}", (Convert.ToDateTime(reader["opertime"])));    //日期   
                    // A NULL state leaves the property at its default, which ModifyStatus treats
                    // as "leave unchanged".
                    if (reader["state"] != DBNull.Value)
                        data.state = Convert.ToInt16(reader["state"]);
                    data.stateref = Convert.ToString(reader["stateref"]);
                    data.position = Convert.ToString(reader["position"]);
                    data.positionname = Convert.ToString(reader["positionname"]);
                    data.operman = Convert.ToString(reader["operman"]);
                    data.fobport = Convert.ToString(reader["fobport"]);
                    data.fobportname = Convert.ToString(reader["fobportname"]);
                    data.ONEWAY = Convert.ToString(reader["ONEWAY"]);
                    data.Remarks = Convert.ToString(reader["Remarks"]);
                    data.cnsource = Convert.ToString(reader["cnsource"]);
                    data.cntrsize = Convert.ToString(reader["cntrsize"]);
                    dataList.Add(data);
                }
                reader.Close();
            }

            return dataList;

        }


        /// <summary>
        /// Deletes movement rows by b_id in one transaction. A failure on any item rolls back the
        /// whole batch and returns the fixed error message. A null list reports success with
        /// nothing deleted.
        /// </summary>
        public static DBResult DeleteStatus(List<MsCtnStatus> bodyList)
        {
            DBResult dResult = new DBResult();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (DbConnection cnWeb = dbWeb.CreateConnection())
            {
                cnWeb.Open();
                DbTransaction tnWeb = cnWeb.BeginTransaction();
                try
                {
                    DbCommand cmdInsert = dbWeb.GetSqlStringCommand(@"delete from container_business where b_id=@b_id ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Clearing the parameters lets the single command be rerun with the
                            // next item's b_id.
                            cmdInsert.Parameters.Clear();
                            dbWeb.AddInParameter(cmdInsert, "@b_id", DbType.String, item.b_id);
                            dbWeb.ExecuteNonQuery(cmdInsert, tnWeb);
                        }
                    }
                    tnWeb.Commit();
                }
                catch (Exception)
                {
                    tnWeb.Rollback();
                    dResult.Success = false;
                    dResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dResult;
                }
            }
            dResult.Success = true;
            dResult.Message = "删除成功" + dResult.Message;
            return dResult;
        }

        /// <summary>
        /// Applies the same field values from modifydata to every movement row in bodyList, matched
        /// by b_id. Only fields that modifydata actually carries are written.
        /// </summary>
        public static DBResult ModifyStatus(List<MsCtnStatus> bodyList, MsCtnStatus modifydata)
        {
            DBResult dResult = new DBResult();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (DbConnection cnWeb = dbWeb.CreateConnection())
            {
                cnWeb.Open();
                DbTransaction tnWeb = cnWeb.BeginTransaction();
                try
                {
                    StringBuilder strCmd = new StringBuilder();
                    // The no-op assignment blno=blno gives SET a first item, so every optional
                    // clause can begin with a comma. It also keeps the statement valid when no
                    // field is chosen.
                    strCmd.Append("update container_business set blno=blno ");
                    // Null or empty text means "leave this column", and state 0 means the same.
                    // For example, vessel "X" with all else blank builds "update
                    // container_business set blno=blno ,Vessel=@Vessel where b_id=@b_id ".
                    if (modifydata.vessel != "" && modifydata.vessel != null)
                        strCmd.Append(",Vessel=@Vessel");
                    if (modifydata.voyage != "" && modifydata.voyage != null)
                        strCmd.Append(",Voyage=@Voyage");
                    if (modifydata.etd != "" && modifydata.etd != null)
                        strCmd.Append(",Etd=@Etd");
                    if (modifydata.state != 0)
                        strCmd.Append(",State=@State");
                    if (modifydata.position != "" && modifydata.position != null)
                        strCmd.Append(",Position=@Position");
                    if (modifydata.reachtime != "" && modifydata.reachtime != null)
                        strCmd.Append(",ReachTime=@ReachTime");
                    if (modifydata.fobport != "" && modifydata.fobport != null)
                        strCmd.Append(",fobport=@fobport");
                    if (modifydata.Remarks != "" && modifydata.Remarks != null)
                        strCmd.Append(",Remarks=@Remarks");
                    strCmd.Append(" where b_id=@b_id ");
                    // The SQL text is built once. The same conditions are tested again inside the
                    // loop to add parameters, so both sets of conditions must match. A placeholder
                    // with no parameter makes the execution throw, which rolls back the whole
                    // batch.
                    DbCommand cmdInsert = dbWeb.GetSqlStringCommand(strCmd.ToString());
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Every parameter is added again for each row after clearing, because
                            // the value of @b_id changes with each item.
                            cmdInsert.Parameters.Clear();

                            if (modifydata.vessel != "" && modifydata.vessel != null)
                                dbWeb.AddInParameter(cmdInsert, "@Vessel", DbType.String, modifydata.vessel);
                            if (modifydata.voyage != "" && modifydata.voyage != null)
                                dbWeb.AddInParameter(cmdInsert, "@Voyage", DbType.String, modifydata.voyage);
                            if (modifydata.etd != "" && modifydata.etd != null)
                                dbWeb.AddInParameter(cmdInsert, "@Etd", DbType.String, modifydata.etd);
                            if (modifydata.state != 0)
                                dbWeb.AddInParameter(cmdInsert, "@State", DbType.String, modifydata.state);
                            if (modifydata.position != "" && modifydata.position != null)
                                dbWeb.AddInParameter(cmdInsert, "@Position", DbType.String, modifydata.position);
                            if (modifydata.reachtime != "" && modifydata.reachtime != null)
                                dbWeb.AddInParameter(cmdInsert, "@ReachTime", DbType.String, modifydata.reachtime);
                            if (modifydata.fobport != "" && modifydata.fobport != null)
                                dbWeb.AddInParameter(cmdInsert, "@fobport", DbType.String, modifydata.fobport);
                            if (modifydata.Remarks != "" && modifydata.Remarks != null)
                                dbWeb.AddInParameter(cmdInsert, "@Remarks", DbType.String, modifydata.Remarks);

                            // The row key is added last, after the optional values, and it is the
                            // only parameter that varies between items.
                            dbWeb.AddInParameter(cmdInsert, "@b_id", DbType.String, item.b_id);
                            dbWeb.ExecuteNonQuery(cmdInsert, tnWeb);
                        }
                    }
                    // The commit covers every row in the list together. The catch below undoes the
                    // whole batch if any row failed.
                    tnWeb.Commit();
                }
                catch (Exception)
                {
                    tnWeb.Rollback();
                    dResult.Success = false;
                    dResult.Message = "修改出现错误，请重试或联系系统管理员";
                    return dResult;
                }
            }
            dResult.Success = true;
            dResult.Message = "修改成功" + dResult.Message;
            return dResult;
        }

        /// <summary>
        /// Applies the same status and rental dates to every container in bodyList, matched by
        /// cntrid. It uses the same pattern as ModifyStatus: status 0, or null or empty dates,
        /// leave those columns unchanged.
        /// </summary>
        public static DBResult ModifyCtn(List<MsCtn> bodyList, MsCtn modifydata)
        {
            DBResult dResult = new DBResult();
            Database dbWeb = DatabaseFactory.CreateDatabase();
            using (DbConnection cnWeb = dbWeb.CreateConnection())
            {
                cnWeb.Open();
                DbTransaction tnWeb = cnWeb.BeginTransaction();
                try
                {
                    StringBuilder strCmd = new StringBuilder();
                    // The self-assignment cntrno=cntrno serves the same purpose as blno=blno in
                    // ModifyStatus: every optional clause can start with a comma.
                    strCmd.Append("update container_info set cntrno=cntrno ");
                    if (modifydata.status != 0)
                        strCmd.Append(",status=@status");
                    if (modifydata.rent_begintime != "" && modifydata.rent_begintime != null)
                        strCmd.Append(",rent_begintime=@rent_begintime");
                    if (modifydata.rent_endtime != "" && modifydata.rent_endtime != null)
                        strCmd.Append(",rent_endtime=@rent_endtime");
                    strCmd.Append(" where cntrid=@cntrid ");
                    DbCommand cmdInsert = dbWeb.GetSqlStringCommand(strCmd.ToString());
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // The parameters are rebuilt for each item, and the conditions must
                            // match the clauses chosen when the SQL text was built above.
                            cmdInsert.Parameters.Clear();

                            if (modifydata.status != 0)
                                dbWeb.AddInParameter(cmdInsert, "@status", DbType.String, modifydata.status);
                            if (modifydata.rent_begintime != "" && modifydata.rent_begintime != null)
                                dbWeb.AddInParameter(cmdInsert, "@rent_begintime", DbType.String, modifydata.rent_begintime);
                            if (modifydata.rent_endtime != "" && modifydata.rent_endtime != null)
                                dbWeb.AddInParameter(cmdInsert, "@rent_endtime", DbType.String, modifydata.rent_endtime);
                            dbWeb.AddInParameter(cmdInsert, "@cntrid", DbType.String, item.cntrid);
                            dbWeb.ExecuteNonQuery(cmdInsert, tnWeb);
                        }
                    }
                    tnWeb.Commit();
                }
                catch (Exception)
                {
                    tnWeb.Rollback();
                    dResult.Success = false;
                    dResult.Message = "修改出现错误，请重试或联系系统管理员";
                    return dResult;
                }
            }
            dResult.Success = true;
            dResult.Message = "修改成功" + dResult.Message;
            return dResult;
        }

        /// <summary>
        /// Imports one movement record, keyed on vessel, voyage and box number. It updates the
        /// existing rows when that key is already present and inserts a new row otherwise. username
        /// is stored as operman. The method returns a message string instead of throwing.
        /// </summary>
        public static string importBox(MsCtnStatus headdata, string username)
        {
            string strResult = "";
            // A box number that fails the format check never reaches the database. It is only
            // collected for the message built at the end.
            if (isCntrNO(headdata.box_no))
            {
                try
                {
                    T_ALL_DA all = new T_ALL_DA();
                    // Vessel and voyage have single quotes doubled before they are placed in the
                    // literal text. The box number is inserted as is, after it matched the
                    // four-letters-seven-digits check.
                    DataSet ds = all.GetAllSQL("select * from container_business where vessel='"
                        + (headdata.vessel ?? "").Replace("'", "''") + "' and Voyage='" + (headdata.voyage ?? "").Replace("'", "''") + "' and Box_No='"
                        + headdata.box_no + "'");
                    // Any existing row for the key selects the update branch, and the update then
                    // changes every row that matches the three values. This lookup runs outside
                    // the transaction that follows.
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        Database database = DatabaseFactory.CreateDatabase();
                        using (DbConnection connection = database.CreateConnection())
                        {
                            connection.Open();

                            DbTransaction transaction = connection.BeginTransaction();
                            try
                            {
                                DbCommand command = database.GetSqlStringCommand("update container_business set BLNO=@BLNO,Etd=@Etd,State=@State,Position=@Position,ReachTime=@ReachTime,fobport=@fobport,operman=@operman ,opertime=@opertime,Remarks=@Remarks,OneWay=@OneWay where Vessel=@Vessel and Voyage=@Voyage and Box_No=@Box_No");
                                command.Parameters.Clear();
                                database.AddInParameter(command, "@BLNO", DbType.String, headdata.blno);
                                database.AddInParameter(command, "@Vessel", DbType.String, headdata.vessel);
                                database.AddInParameter(command, "@Voyage", DbType.String, headdata.voyage);
                                database.AddInParameter(command, "@Box_No", DbType.String, headdata.box_no);
                                database.AddInParameter(command, "@Etd", DbType.String, headdata.etd);
                                database.AddInParameter(command, "@State", DbType.String, headdata.state);
                                database.AddInParameter(command, "@Position", DbType.String, headdata.position);
                                database.AddInParameter(command, "@ReachTime", DbType.String, headdata.reachtime);
                                database.AddInParameter(command, "@fobport", DbType.String, headdata.fobport);
                                database.AddInParameter(command, "@operman", DbType.String, username);
                                database.AddInParameter(command, "@opertime", DbType.String, headdata.etd);
                                database.AddInParameter(command, "@Remarks", DbType.String, headdata.Remarks);
                                database.AddInParameter(command, "@OneWay", DbType.String, headdata.ONEWAY);
                                database.ExecuteNonQuery(command, transaction);
                                transaction.Commit();
                            }
                            catch (Exception)
                            {
                                transaction.Rollback();
                                // Rethrowing after the rollback hands the error to the outer
                                // catch, which turns it into the fixed import-error message.
                                throw;
                            }
                        }
                    }
                    else
                    {
                        Database database = DatabaseFactory.CreateDatabase();
                        using (DbConnection connection = database.CreateConnection())
                        {
                            connection.Open();

                            DbTransaction transaction = connection.BeginTransaction();
                            try
                            {
                                DbCommand command = database.GetSqlStringCommand("insert into container_business (BLNO,Vessel,Voyage,Box_No,Etd,State,Position,ReachTime,fobport,operman,opertime,oneway)values(@BLNO,@Vessel,@Voyage,@Box_No,@Etd,@State,@Position,@ReachTime,@fobport,@operman,@opertime,@oneway)");
                                command.Parameters.Clear();
                                database.AddInParameter(command, "@BLNO", DbType.String, headdata.blno);
                                database.AddInParameter(command, "@Vessel", DbType.String, headdata.vessel);
                                database.AddInParameter(command, "@Voyage", DbType.String, headdata.voyage);
                                database.AddInParameter(command, "@Box_No", DbType.String, headdata.box_no);
                                database.AddInParameter(command, "@Etd", DbType.String, headdata.etd);
                                database.AddInParameter(command, "@State", DbType.String, headdata.state);
                                database.AddInParameter(command, "@Position", DbType.String, headdata.position);
                                database.AddInParameter(command, "@ReachTime", DbType.String, headdata.reachtime);
                                database.AddInParameter(command, "@fobport", DbType.String, headdata.fobport);
                                database.AddInParameter(command, "@operman", DbType.String, username);
                                database.AddInParameter(command, "@opertime", DbType.String, headdata.etd);
                                database.AddInParameter(command, "@oneway", DbType.String, headdata.ONEWAY);
                                database.ExecuteNonQuery(command, transaction);
                                transaction.Commit();
                            }
                            catch (Exception)
                            {
                                transaction.Rollback();
                                throw;
                            }
                        }
                    }
                }
                catch
                {
                    // Both transaction failures and lookup failures end here, so the caller sees
                    // only this text.
                    return "导入出现错误，请重试或联系系统管理员";
                }
            }
            else
            {
                strResult += headdata.box_no + ",";
            }
            // strResult holds text only when the number failed validation. For example, box
            // "ABC123" returns the prefix plus "ABC123", while a valid, stored box returns only
            // the success text.
            if (!string.IsNullOrEmpty(strResult.TrimEnd(',')))
            {
                // "\\n" in C# is a backslash followed by n, two characters, not a line break.
                strResult = "已导入，以下箱号不合法未能导入：\\n" + strResult.TrimEnd(',');
            }
            else
                strResult = strResult + "导入成功";
            return strResult;
        }

        /// <summary>
        /// Parses free-form text and returns it as yyyy-MM-dd. Any text DateTime.Parse rejects,
        /// including null, returns null instead of throwing.
        /// </summary>
        public static string getDate(string date)
        {
            string d = null;
            try
            {
                d = DateTime.Parse(date).ToString("yyyy-MM-dd").ToString();
            }
            catch { }
            return d;
        }

        /// <summary>
        /// Turns a status label back into its numeric code as a string, the reverse of the CASE in
        /// GetCtnList. Unknown labels, including null, return null.
        /// </summary>
        public static string getStatus(string s)
        {
            string d = null;
            switch (s)
            {
                case "可用":
                    d = "1";
                    break;
                case "已用":
                    d = "2";
                    break;
                case "维修":
                    d = "3";
                    break;
                case "停用":
                    d = "4";
                    break;
                case "退租":
                    d = "5";
                    break;
                case "灭失":
                    d = "6";
                    break;
                case "卖出":
                    d = "7";
                    break;
                default:
                    break;
            }
            return d;
        }

        /// <summary>
        /// Maps F to state "2" and E to state "1", ignoring case. These are the codes that
        /// GetDataStatusList labels. Any other letter returns null, and a null argument makes
        /// ToUpper throw.
        /// </summary>
        public static string setFE(string s)
        {
            string d = null;
            if (s.ToUpper() == "F")
                d = "2";
            else if (s.ToUpper() == "E")
                d = "1";
            else
                d = null;
            return d;
        }

        /// <summary>
        /// Accepts exactly four ASCII letters followed by seven digits. For example, "ABCU1234567"
        /// passes, while "ABC1234567" and "ABCU123456" fail. Regex.IsMatch throws on a null
        /// argument.
        /// </summary>
        public static bool isCntrNO(string no)
        {
            string strRegex = "^[a-zA-Z]{4}\\d{7}$";
            if (System.Text.RegularExpressions.Regex.IsMatch(no, strRegex))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }

}
