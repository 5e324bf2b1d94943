/*
 * Reads and writes rows of the op_status table, each mapped to an MsOpStatus, through the
 * Enterprise Library default database. GetDataList builds the SELECT text, and SetData runs it and
 * maps each row; GetData just takes the first result of that path. The three write methods each
 * open their own connection and transaction and reuse one parameterised command, clearing its
 * parameters before every row. They report the outcome as a DBResult instead of throwing. Any
 * exception inside a write rolls back every row of that call, so a batch is stored entirely or not
 * at all.
 */
using CalbeRo.Areas.Account.Models.MsOpBill;
using CalbeRo.MvcShipping.Models.MsOpStatus;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace CalbeRo.Areas.MvcShipping.DAL
{
    public class MsOpStatusDAL
    {
        /// <summary>
        /// 获取出口状态
        /// </summary>
        /// <returns></returns>
        public static List<MsOpStatus> GetDataList(string strCondition)
        {
            // The column list must match the names SetData reads by key, so a column added here
            // also needs a matching assignment there.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,COMPOP,REMARK,INPUTBY,");
            strSql.Append("INPUTTIME,ORDNO,STATUS_OPSEAE");      
            strSql.Append(" from op_status  ");
            // strCondition is appended verbatim after WHERE, so the caller must pass a complete
            // SQL predicate such as "BSNO='X1'"; null or empty returns every row of the table.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows come back sorted by ORDNO, which gives the display order of the statuses.
            strSql.Append(" order by ORDNO  ");
            return SetData(strSql);
        }

        /// <summary>
        /// 查询明细
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public static MsOpStatus GetData(string condition)
        {
            List<MsOpStatus> aa = GetDataList(condition);
            // Only the first row by ORDNO is kept when the condition matches several rows.
            if (aa.Count > 0) return aa[0];
            // When nothing matches, a fresh MsOpStatus is returned instead of null, so callers get
            // a default object and cannot tell a miss from a blank row.
            return new MsOpStatus();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsOpStatus> SetData(StringBuilder strSql)
        {
            List<MsOpStatus> list = new List<MsOpStatus>();
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database dbSqlsever = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = dbSqlsever.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsOpStatus temp = new MsOpStatus();                    
                    // Convert.ToString turns a DBNull column into an empty string, so text fields
                    // are never null after mapping.
                    temp.ST_ID = Convert.ToString(reader["ST_ID"]);
                    temp.BSNO = Convert.ToString(reader["BSNO"]);
                    temp.STATUS = Convert.ToString(reader["STATUS"]);
                    temp.ISCOMP = Convert.ToBoolean(reader["ISCOMP"]);
                    temp.COMPTIME =Convert.ToString(reader["COMPTIME"]);
                    temp.COMPOP = Convert.ToString(reader["COMPOP"]);
                    temp.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    temp.INPUTTIME = Convert.ToString(reader["INPUTTIME"]);
                    temp.STATUS_OPSEAE = Convert.ToString(reader["STATUS_OPSEAE"]);
                    // ORDNO is only set when the column is not NULL, otherwise it keeps the
                    // model's default; the value must fit in a 16-bit integer, so 40000 would make
                    // Convert.ToInt16 throw.
                    if (reader["ORDNO"] != DBNull.Value)temp.ORDNO = Convert.ToInt16(reader["ORDNO"]);                  
                    temp.REMARK = Convert.ToString(reader["REMARK"]);                    
                    list.Add(temp);
                }
                reader.Close();
            }
            return list;
        }


        /// <summary>
        /// 保存出口状态表信息
        /// </summary>
        /// <returns></returns>
        public static DBResult SaveUpdate(List<MsOpStatus> bodyList,string BsNo, string username)
        {
            // rs stays untouched until the end, where Success and Message are set for the path
            // taken.
            DBResult rs = new DBResult();
            Database dbSqlsever = DatabaseFactory.CreateDatabase();
            using (DbConnection con = dbSqlsever.CreateConnection())
            {
                con.Open();
                // All statements below run on this one transaction, so a failure on the third row
                // also undoes the first two.
                DbTransaction dt = con.BeginTransaction();//声明事务
                try
                {
                    //添加插入明细表的sql语句
                    DbCommand insertStatus = dbSqlsever.GetSqlStringCommand("insert into op_status (ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,COMPOP,REMARK,INPUTBY,INPUTTIME,ORDNO,STATUS_OPSEAE) \r\n" +
                                   "                                   values (@ST_ID,@BSNO,@STATUS,@ISCOMP,@COMPTIME,@COMPOP,@REMARK,@INPUTBY,@INPUTTIME,@ORDNO,@STATUS_OPSEAE) ");
                    //修改出口状态的sql语句
                    DbCommand updateStatus = dbSqlsever.GetSqlStringCommand("update op_status set BSNO=@BSNO,STATUS=@STATUS,ISCOMP=@ISCOMP,COMPTIME=@COMPTIME,COMPOP=@COMPOP,REMARK=@REMARK,INPUTBY=@INPUTBY\r\n" +
                               "                               ,INPUTTIME=@INPUTTIME,ORDNO=@ORDNO,STATUS_OPSEAE=@STATUS_OPSEAE where ST_ID=@ST_ID ");                                                          
                                                           
                    //插入明细表数据
                      if (bodyList != null)
                      {
                          foreach (MsOpStatus model in bodyList)
                          {
                              // A row counts as new when its BSNO is the "*" marker or its ST_ID
                              // is an empty string; for example, BSNO "*" with ST_ID "abc" is
                              // still inserted, under a new GUID. A null ST_ID is not empty and
                              // takes the update branch.
                              if ((model.BSNO == "*")||(model.ST_ID==""))//新增的数据
                            {
                                // The same command object serves every new row, so its parameters
                                // from the previous row must be cleared before adding new ones.
                                insertStatus.Parameters.Clear();
                                // The key is always a fresh GUID and the row is tied to the BsNo
                                // argument, whatever ST_ID and BSNO the model carried.
                                dbSqlsever.AddInParameter(insertStatus, "@ST_ID", DbType.String, Guid.NewGuid().ToString());
                                dbSqlsever.AddInParameter(insertStatus, "@BSNO", DbType.String, BsNo);
                                dbSqlsever.AddInParameter(insertStatus, "@ORDNO", DbType.Int32, model.ORDNO);
                                dbSqlsever.AddInParameter(insertStatus, "@STATUS", DbType.String, model.STATUS);
                                dbSqlsever.AddInParameter(insertStatus, "@ISCOMP", DbType.String, model.ISCOMP);
                                dbSqlsever.AddInParameter(insertStatus, "@COMPTIME", DbType.String, model.COMPTIME);
                                dbSqlsever.AddInParameter(insertStatus, "@COMPOP", DbType.String, model.COMPOP);
                                dbSqlsever.AddInParameter(insertStatus, "@REMARK", DbType.String, model.REMARK);
                                // INPUTBY and INPUTTIME are always overwritten with the caller's
                                // username and today's date, formatted as a short date string in
                                // the current culture.
                                dbSqlsever.AddInParameter(insertStatus, "@INPUTBY", DbType.String, username);
                                dbSqlsever.AddInParameter(insertStatus, "@INPUTTIME", DbType.String, DateTime.Now.ToShortDateString());
                                dbSqlsever.AddInParameter(insertStatus, "@STATUS_OPSEAE", DbType.String, model.STATUS_OPSEAE);     
                                dbSqlsever.ExecuteNonQuery(insertStatus, dt);
                            }
                            else//修改
                            {
                                // Updates match on ST_ID alone and write the model's own BSNO, not
                                // the BsNo argument, so a row can be moved to another BSNO this
                                // way.
                                updateStatus.Parameters.Clear();
                                dbSqlsever.AddInParameter(updateStatus, "@ST_ID", DbType.String, model.ST_ID);
                                dbSqlsever.AddInParameter(updateStatus, "@BSNO", DbType.String, model.BSNO);
                                dbSqlsever.AddInParameter(updateStatus, "@ORDNO", DbType.Int32, model.ORDNO);
                                dbSqlsever.AddInParameter(updateStatus, "@STATUS", DbType.String, model.STATUS);
                                dbSqlsever.AddInParameter(updateStatus, "@ISCOMP", DbType.String, model.ISCOMP);
                                dbSqlsever.AddInParameter(updateStatus, "@COMPTIME", DbType.String, model.COMPTIME);
                                dbSqlsever.AddInParameter(updateStatus, "@COMPOP", DbType.String, model.COMPOP);
                                dbSqlsever.AddInParameter(updateStatus, "@REMARK", DbType.String, model.REMARK);
                                dbSqlsever.AddInParameter(updateStatus, "@INPUTBY", DbType.String, username);
                                dbSqlsever.AddInParameter(updateStatus, "@INPUTTIME", DbType.String, DateTime.Now.ToShortDateString());
                                dbSqlsever.AddInParameter(updateStatus, "@STATUS_OPSEAE", DbType.String, model.STATUS_OPSEAE);
                                dbSqlsever.ExecuteNonQuery(updateStatus, dt);
                            }
                              
                          }
                      }                    
                    // Reached also when bodyList is null, in which case an empty transaction
                    // commits and the call reports success.
                    dt.Commit();//提交事务
                }
                catch (Exception)
                {
                    // Any exception rolls back all rows of this call; its details are dropped and
                    // only a fixed message goes back.
                    dt.Rollback();//添加失败，事务回滚
                    rs.Success = false;
                    rs.Message = "保存出现错误，请重试或联系系统管理员";
                    return rs;
                }
            }
            // Success is only set after the using block has disposed the connection following a
            // commit.
            rs.Success = true;
            rs.Message = "保存成功" + rs.Message;
            return rs;
        }


        /// <summary>
        /// 批量完成出口状态
        /// </summary>
        /// <param name="billList"></param>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult SavePiliangUpdate(List<MsOpBill> billList,List<MsOpStatus> bodyList, string username)
        {
            // Applies the same list of statuses to several bills at once, inserting only and never
            // updating or removing existing rows.
            DBResult rs = new DBResult();
            Database dbSqlsever = DatabaseFactory.CreateDatabase();
            using (DbConnection con = dbSqlsever.CreateConnection())
            {
                con.Open();
                DbTransaction dt = con.BeginTransaction();//声明事务
                try
                {
                    //添加插入明细表的sql语句
                    DbCommand insertStatus = dbSqlsever.GetSqlStringCommand("insert into op_status (ST_ID,BSNO,STATUS,ISCOMP,COMPTIME,COMPOP,REMARK,INPUTBY,INPUTTIME,ORDNO,STATUS_OPSEAE) \r\n" +
                                   "                                   values (@ST_ID,@BSNO,@STATUS,@ISCOMP,@COMPTIME,@COMPOP,@REMARK,@INPUTBY,@INPUTTIME,@ORDNO,@STATUS_OPSEAE) ");

                    //插入明细表数据
                    if (billList != null)
                    {
                        // Every status in bodyList is inserted once per bill; for example, 3 bills
                        // and 4 statuses give 12 new rows. A null or empty list on either side
                        // inserts nothing.
                        foreach (MsOpBill bill in billList)
                        {
                            //循环保存出口状态
                            if (bodyList != null)
                            {
                                foreach (MsOpStatus model in bodyList)
                                {                                                                                  
                                        insertStatus.Parameters.Clear();
                                        // Each copy gets its own GUID key and takes BSNO from the
                                        // bill, so the models' own ST_ID and BSNO values are
                                        // ignored here.
                                        dbSqlsever.AddInParameter(insertStatus, "@ST_ID", DbType.String, Guid.NewGuid().ToString());
                                        dbSqlsever.AddInParameter(insertStatus, "@BSNO", DbType.String, bill.BSNO);
                                        dbSqlsever.AddInParameter(insertStatus, "@ORDNO", DbType.Int32, model.ORDNO);
                                        dbSqlsever.AddInParameter(insertStatus, "@STATUS", DbType.String, model.STATUS);
                                        dbSqlsever.AddInParameter(insertStatus, "@ISCOMP", DbType.String, model.ISCOMP);
                                        dbSqlsever.AddInParameter(insertStatus, "@COMPTIME", DbType.String, model.COMPTIME);
                                        dbSqlsever.AddInParameter(insertStatus, "@COMPOP", DbType.String, model.COMPOP);
                                        dbSqlsever.AddInParameter(insertStatus, "@REMARK", DbType.String, model.REMARK);
                                        dbSqlsever.AddInParameter(insertStatus, "@INPUTBY", DbType.String, username);
                                        // As in SaveUpdate, the username and today's short date
                                        // string replace the model's INPUTBY and INPUTTIME.
                                        dbSqlsever.AddInParameter(insertStatus, "@INPUTTIME", DbType.String, DateTime.Now.ToShortDateString());
                                        dbSqlsever.AddInParameter(insertStatus, "@STATUS_OPSEAE", DbType.String, model.STATUS_OPSEAE);
                                        dbSqlsever.ExecuteNonQuery(insertStatus, dt);                                                                                                                                            
                                }
                            }
                        }
                    }


                    // The commit covers the whole cross product, so a failure on any bill leaves
                    // none of them changed.
                    dt.Commit();//提交事务
                }
                catch (Exception)
                {
                    // The rollback undoes every insert made for every bill in this call before the
                    // failure result is returned.
                    dt.Rollback();//添加失败，事务回滚
                    rs.Success = false;
                    rs.Message = "保存出现错误，请重试或联系系统管理员";
                    return rs;
                }
            }
            rs.Success = true;
            rs.Message = "保存成功" + rs.Message;
            return rs;
        }


        /// <summary>
        /// 删除状态
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DeleteStatus(List<MsOpStatus> bodyList)
        {
            DBResult rs = new DBResult();
            Database dbSqlsever = DatabaseFactory.CreateDatabase();
            using (DbConnection con = dbSqlsever.CreateConnection())
            {
                con.Open();
                DbTransaction dt = con.BeginTransaction();//声明事务
                try
                {                                        
                    //删明细表的sql语句
                    DbCommand deleteStatus = dbSqlsever.GetSqlStringCommand("delete from op_status where ST_ID=@ST_ID ");
                    
                    //删除明细表数据
                    if (bodyList != null)
                    {
                        // Rows are deleted by ST_ID only; an ST_ID that matches no row deletes
                        // nothing and does not count as an error.
                        foreach (MsOpStatus model in bodyList)
                        {                                                     
                            // The delete command is reused for every model, so the previous ST_ID
                            // parameter must be cleared first.
                            deleteStatus.Parameters.Clear();
                            dbSqlsever.AddInParameter(deleteStatus, "@ST_ID", DbType.String, model.ST_ID);                            
                            dbSqlsever.ExecuteNonQuery(deleteStatus, dt);
                        }
                    }
                    
                    // A null bodyList commits an empty transaction and still reports success.
                    dt.Commit();//提交事务                    
                }
                catch (Exception)
                {
                    // One failed delete restores every row removed earlier in this call.
                    dt.Rollback();//删除失败，事务回滚
                    rs.Success = false;
                    rs.Message = "删除出现错误，请重试或联系系统管理员";
                    return rs;
                }
            }
            rs.Success = true;
            rs.Message = "删除成功" + rs.Message;
            return rs;
        }
    }
}
