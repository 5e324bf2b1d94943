/*
 * Lists a company's reports along with whether a given user has each one blocked, and records or
 * clears those blocks. GetUseReportList builds a query whose ISUSE column counts
 * sys_report_userrange rows for that user and report, then passes it to SetData. SetData maps a
 * zero count to 可用 and any other count to 不可用. SetRptUseClick inserts or deletes those same rows
 * in one transaction, so its changes decide what the next list call shows.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using HcUtility.Comm;
using HcUtility.Core;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsReportRangeSet;

namespace CalbeRo.MvcShipping.DAL.MsReportRangeSet
{
    public class MsSysReportRangeDAL
    {

        /// <summary>
        /// 获取报表列表
        /// </summary>
        /// <param Name="strCondition">字段条件查询</param>
        /// <param Name="sort">Jeson数据</param>
        /// <returns></returns>
        public static List<SysReport> GetUseReportList(string strCondition, string userid, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("[GID],[RPTNAME],[RPTPROP],[ISDEFAULT],[COMPANYID]");
            // The subquery counts this user's rows for the current report. Single quotes in userid
            // are doubled so the value stays inside the SQL literal (ab'c becomes ab''c), and a
            // null userid is compared as an empty string.
            strSql.Append(",(SELECT COUNT(*) FROM sys_report_userrange WHERE RPTGID=sys_report.GID AND USERID='" + (userid ?? "").Replace("'", "''") + "') as ISUSE  ");
            strSql.Append(" from sys_report where companyid='" + (companyid ?? "").Replace("'", "''") + "' ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is appended after AND as raw SQL, so it must be a complete boolean
                // expression over sys_report columns; null or empty adds nothing.
                strSql.Append(" and " + strCondition);
            }
            // The caller's sort text becomes an ORDER BY list through DatasetSort; if that yields
            // nothing or only whitespace, the list is ordered by report name.
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr) && sortstr.Trim() != "")
            {
                strSql.Append(" order by " + sortstr + "");
            }
            else
            {
                strSql.Append(" order by RPTNAME");
            }
            return SetData(strSql);
        }



        /// <summary>
        /// 设置用户报表使用状况
        /// </summary>
        /// <param name="boday"></param>
        /// <param name="type"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SetRptUseClick(List<SysReport> boday, string type, string userid)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every insert and delete below shares this transaction, so a failure on a later
                // report also undoes the earlier ones.
                DbTransaction t = conn.BeginTransaction();
                try
                {

                    #region
                    // A null list does no work but still commits and reports success.
                    if (boday != null)
                    {
                        // The delete command is built once and reused for each report; its
                        // parameters are cleared on each pass so the previous report's values are
                        // not left on it.
                        DbCommand cmd1 = db.GetSqlStringCommand("delete from sys_report_userrange where RPTGID=@RPTGID and USERID=@USERID ");
                        foreach (SysReport body in boday)
                        {

                            //新增
                            if (type == "1")
                            {
                                // Type "1" adds a row with a fresh NEWID() key and does not look
                                // for an existing row. Running it twice for the same report leaves
                                // two rows, and ISUSE then counts 2, which still shows 不可用.
                                DbCommand cmd = db.GetSqlStringCommand("insert into sys_report_userrange(GID,USERID,RPTGID,RPTNAME,RPTPROP,COMPANYID) values(NEWID(),@USERID,@RPTGID,@RPTNAME,@RPTPROP,@COMPANYID)");
                                db.AddInParameter(cmd, "@USERID", System.Data.DbType.String, userid ?? "");
                                db.AddInParameter(cmd, "@RPTGID", System.Data.DbType.String, body.GID ?? "");
                                db.AddInParameter(cmd, "@RPTNAME", System.Data.DbType.String, body.RPTNAME ?? "");
                                db.AddInParameter(cmd, "@RPTPROP", System.Data.DbType.String, body.RPTPROP ?? "");
                                db.AddInParameter(cmd, "@COMPANYID", System.Data.DbType.String, body.COMPANYID ?? "");
                                db.ExecuteNonQuery(cmd, t);
                            }
                            else if (type == "2")
                            {
                                // Type "2" removes every row for this report and user, duplicates
                                // included. Any other type value changes nothing and still ends in
                                // success.
                                cmd1.Parameters.Clear();
                                db.AddInParameter(cmd1, "@RPTGID", System.Data.DbType.String, body.GID);
                                db.AddInParameter(cmd1, "@USERID", System.Data.DbType.String, userid);
                                db.ExecuteNonQuery(cmd1, t);
                            }
                            
                        }                  
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "设置完成";
                    t.Commit();
                    #endregion
                }
                catch (Exception)
                {
                    // Any exception rolls back the whole batch and returns a failure message
                    // instead of rethrowing, so callers must check Success.
                    t.Rollback();
                    result.Success = false;
                    result.Message = "设置完成出现错误，请重试或联系系统管理员";
                    return result ;
                }
                result.Success = true;
                result.Message = "设置完成";
                return result ;

                

            }
        }




        /// <summary>
        /// 根据sql语句获取一条数据记录
        /// </summary>
        /// <param Name="strSql">SQL语句</param>
        /// <returns></returns>
        private static List<SysReport> SetData(StringBuilder strSql)
        {
            // Each returned row becomes one SysReport, in query order; no rows gives an empty
            // list, never null.
            List<SysReport> account = new List<SysReport>(); ;
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    SysReport body = new SysReport();
                    // Convert.ToString turns a DBNull column into an empty string, so these fields
                    // are never null.
                    body.GID = Convert.ToString(dataReader["GID"]);
                    body.RPTNAME = Convert.ToString(dataReader["RPTNAME"]);
                    body.RPTPROP = Convert.ToString(dataReader["RPTPROP"]);
                    body.ISDEFAULT = Convert.ToString(dataReader["ISDEFAULT"]);
                    body.COMPANYID = Convert.ToString(dataReader["COMPANYID"]);
                    //ISUSE
                    if (dataReader["ISUSE"] != System.DBNull.Value)
                    {
                        if (Convert.ToInt32(dataReader["ISUSE"]) == 0)
                            body.ISUSE = "可用";
                        else
                            body.ISUSE = "不可用";
                    }
                    else
                        body.ISUSE = "可用";
                    account.Add(body);
                }
                dataReader.Close();
            }
            return account;
        }
    }

}
