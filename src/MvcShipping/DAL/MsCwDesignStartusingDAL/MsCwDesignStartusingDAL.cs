/*
 * Reads and maintains account-set rows in cw_design_startusing. GetDataList and GetData limit rows
 * to one company and to rows not marked deleted, pull in the modifier's display name and the
 * company name through subqueries, and map rows through SetData. Delete first asks isISENABLE
 * whether the set is referenced by cw_genleg_accitems rows or is enabled, and only then marks it
 * deleted; onISENABLE leaves exactly the chosen row enabled. setSTARTMONTH either creates an
 * enabled set for a month and moves ledger, rate and template data to that month's year, or
 * removes the sets for that month when no ledger item uses them, each inside one transaction.
 * GetSTARTMONTH returns the latest start month, or "-1" when there is none.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Transactions;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.MvcShipping.Models.MsCwDesignStartusing;

namespace CalbeRo.MvcShipping.DAL.MsCwDesignStartusingDAL
{
    /// <summary>
    /// 账套设计表
    /// </summary>
    public class MsCwDesignStartusingDAL
    {
        /// <summary>
        /// 获取账套设计列表
        /// </summary>
        public static List<MsCwDesignStartusing> GetDataList(string strCondition, string userid,string usercode, string companyid, string sort = null)
        {
            //判断用户的数据权限
            string strLimit = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // companyid is embedded as a quoted literal with single quotes doubled; null becomes
            // an empty string, which matches only rows whose CORPID is empty. The top 1 subqueries
            // yield NULL names when the user or company row is missing.
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_design_startusing.MODIFIEDUSER),CORPNAME=(select top 1 [NAME] from [company] where gid=cw_design_startusing.CORPID) from cw_design_startusing where ISDELETE=0 and CORPID='" + (companyid ?? "").Replace("'", "''") + "'");

            // strCondition must be a complete predicate; it is joined with AND after the fixed
            // ISDELETE and CORPID filters.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // Without a sort, rows come oldest CREATETIME first.
                strSql.Append(" order by CREATETIME");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 获取单笔数据
        /// </summary>
        public static MsCwDesignStartusing GetData(string condition, string companyid)
        {
            //判断用户的数据权限
            string strLimit = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_design_startusing.MODIFIEDUSER),CORPNAME=(select top 1 [NAME] from [company] where gid=cw_design_startusing.CORPID) from cw_design_startusing where ISDELETE=0 and CORPID='" + (companyid ?? "").Replace("'", "''") + "'");

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }

            // No ORDER BY is added here, so with several matches the returned row is whichever the
            // server yields first; an empty model is returned instead of null when there is no
            // match.
            List<MsCwDesignStartusing> list = SetData(strSql);
            if (list.Count > 0) return list[0]; else return new MsCwDesignStartusing();
        }

        private static List<MsCwDesignStartusing> SetData(StringBuilder strSql)
        {
            List<MsCwDesignStartusing> list = new List<MsCwDesignStartusing>();
            Database dbWrapper = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = dbWrapper.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwDesignStartusing model = new MsCwDesignStartusing();
                    // A SQL NULL arrives from the reader as DBNull.Value, which Convert.ToString
                    // turns into an empty string, so string fields end up "" for NULL columns.
                    model.GID = (dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]));
                    model.STARTNAME = (dataReader["STARTNAME"] == null ? "" : Convert.ToString(dataReader["STARTNAME"]));
                    model.STARTMONTH = (dataReader["STARTMONTH"] == null ? "" : Convert.ToString(dataReader["STARTMONTH"]));
                    // NULL bit columns are read as false.
                    model.ISENABLE = (dataReader["ISENABLE"] == DBNull.Value ? false : Convert.ToBoolean(dataReader["ISENABLE"]));
                    model.ISLOGIN = (dataReader["ISLOGIN"] == DBNull.Value ? false : Convert.ToBoolean(dataReader["ISLOGIN"]));
                    model.CORPID = (dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]));
                    model.ISDELETE = (dataReader["ISDELETE"] == DBNull.Value ? false : Convert.ToBoolean(dataReader["ISDELETE"]));
                    model.DELETEUSER = (dataReader["DELETEUSER"] == null ? "" : Convert.ToString(dataReader["DELETEUSER"]));
                    // A NULL DELETETIME is filled with the time of reading, so rows that were
                    // never deleted still show a current timestamp.
                    model.DELETETIME = (dataReader["DELETETIME"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(dataReader["DELETETIME"]));
                    model.CREATEUSER = (dataReader["CREATEUSER"] == null ? "" : Convert.ToString(dataReader["CREATEUSER"]));
                    // CREATETIME and MODIFIEDTIME have no NULL check; Convert.ToDateTime throws on
                    // DBNull, so these columns must always hold a value.
                    model.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);
                    model.MODIFIEDUSER = (dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]));
                    model.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    // MODIFIEDUSERNAME and CORPNAME exist only because the SELECT adds them, so
                    // SetData works only with queries shaped like the two above.
                    model.MODIFIEDUSERNAME = (dataReader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSERNAME"]));
                    model.CORPNAME = (dataReader["CORPNAME"] == null ? "" : Convert.ToString(dataReader["CORPNAME"]));

                    list.Add(model);
                }
                dataReader.Close();
            }
            return list;
        }


        /// <summary>
        /// 删除账套
        /// </summary>
        public static DBResult Delete(MsCwDesignStartusing head,string strUSERID)
        {
            DBResult result = new DBResult();
            #region 检查是否可以更改
            DBResult result1 = new DBResult();
            // The check runs before any connection is opened, so a set that is in use or enabled
            // is rejected without touching the table; head.GID must not be null.
            result1 = isISENABLE(head.GID.ToString().Trim());
            if (result1.Success != true)
            {
                result.Success = false;
                result.Message = result1.Message;
                return result;
            }
            #endregion

            Database dbWrapper = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = dbWrapper.CreateConnection())
            {
                cn.Open();
                DbTransaction dt = cn.BeginTransaction();
                try
                {
                    #region 删除
                    // The row is only flagged, not removed: ISDELETE=1 hides it from every query
                    // here that filters on ISDELETE, and the server's current time is recorded.
                    DbCommand cmdDetail = dbWrapper.GetSqlStringCommand("update cw_design_startusing set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=getdate() where GID=@GID");
                    // A null user id is stored as an empty string.
                    dbWrapper.AddInParameter(cmdDetail, "@DELETEUSER", DbType.String, strUSERID ?? "");
                    dbWrapper.AddInParameter(cmdDetail, "@GID", DbType.String, head.GID.ToString().Trim());

                    dbWrapper.ExecuteNonQuery(cmdDetail, dt);
                    #endregion

                    dt.Commit();
                }
                catch (Exception ex)
                {
                    // The exception is swallowed after the rollback and the caller receives only a
                    // generic failure message.
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "操作错误，请重试!";
                    return result;
                }
            }


            result.Success = true;
            result.Message = "操作成功";

             return result;
        }

        /// <summary>
        /// 检查帐套是否已经被使用
        /// </summary>
        public static DBResult isISENABLE(string STARTGID)
        {
            DBResult result = new DBResult();
            // T_ALL_DA.GetStrSQL runs its query apart from any transaction here and returns the
            // named column as text, which is parsed as the count.
            EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();

            // First rule: any non-deleted ledger item whose STARTGID is this set blocks changes.
            // NOLOCK lets the count see rows from transactions that have not committed.
            string strSql = "select count(*) as iSTART from cw_genleg_accitems WITH(NOLOCK) where STARTGID='" + STARTGID.Trim().Replace("'", "''") + "' and ISDELETE=0";
            int iSTART = int.Parse(da.GetStrSQL("iSTART", strSql));
            if (iSTART > 0)
            {
                result.Success = false;
                result.Message = "账套已经被使用，不允许更改！";
                return result;
            }

            // Second rule: an enabled set also blocks changes, with the same message as the first
            // rule.
            strSql = "select count(*) as iSTART from cw_design_startusing WITH(NOLOCK) where GID='" + STARTGID.Trim().Replace("'", "''") + "' and ISENABLE=1 and ISDELETE=0";
            iSTART = int.Parse(da.GetStrSQL("iSTART", strSql));
            if (iSTART > 0)
            {
                result.Success = false;
                result.Message = "账套已经被使用，不允许更改！";
                return result;
            }

            // Success with an empty message is returned only when both counts are zero.
            result.Success = true;
            result.Message = "";
            return result;
        }

        /// <summary>
        /// 启用帐套
        /// </summary>
        public static DBResult onISENABLE(MsCwDesignStartusing head, string strUSERID)
        {
            DBResult result = new DBResult();

            Database dbWrapper = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = dbWrapper.CreateConnection())
            {
                cn.Open();
                DbTransaction dt = cn.BeginTransaction();
                try
                {

                    #region 保存日期
                    // Every row in the table is cleared first, whatever its company or deletion
                    // flag, and then only the chosen row is set. Both statements share one
                    // transaction, so after commit at most one row is enabled, and a failure
                    // restores the earlier flags.
                    DbCommand cmdDetail = dbWrapper.GetSqlStringCommand("update cw_design_startusing set ISENABLE=0");
                    dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                    cmdDetail = dbWrapper.GetSqlStringCommand("update cw_design_startusing set ISENABLE=1 where GID=@GID");
                    // If the GID matches no row, the commit leaves no set enabled at all.
                    dbWrapper.AddInParameter(cmdDetail, "@GID", DbType.String, head.GID.ToString().Trim());
                    dbWrapper.ExecuteNonQuery(cmdDetail, dt);
                    #endregion

                    #region 保存

                    dt.Commit();
                    #endregion
                }
                catch (Exception ex)
                {
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "操作错误，请重试!";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "操作成功";

            return result;
        }
        
        /// <summary>
        /// 帐套-启用
        /// </summary>
        public static DBResult setSTARTMONTH(string isSTART, string STARTMONTH, string strUSERID, string strCOMPANYID)
        {
            DBResult result = new DBResult();

            Database dbWrapper = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = dbWrapper.CreateConnection())
            {
                cn.Open();
                DbTransaction dt = cn.BeginTransaction();
                try
                {

                    #region 保存日期
                    EntityDA.T_ALL_DA da;
                    string strSql;
                    int iSTART;
                    // Only "1" creates a set; any other value removes the sets for the month. A
                    // null isSTART throws inside the try, which rolls back and returns the generic
                    // error.
                    if (isSTART.Trim() == "1")
                    {
                        da = new EntityDA.T_ALL_DA();
                        // The duplicate check spans all companies: any non-deleted set with the
                        // same STARTMONTH text blocks creation.
                        strSql = "select count(*) as iSTART from cw_design_startusing WITH(NOLOCK) where STARTMONTH='" + STARTMONTH.Trim().Replace("'", "''") + "' and (ISDELETE=0 or ISDELETE is null)";
                        iSTART = int.Parse(da.GetStrSQL("iSTART", strSql));
                        if (iSTART > 0)
                        {
                            // The transaction is rolled back explicitly before this early return,
                            // which happens before anything has been written.
                            dt.Rollback();
                            result.Success = false;
                            result.Message = "账套已经启用！";
                            return result;
                        }

                        //保存帐套记录
                        string companygid = System.Guid.NewGuid().ToString().Trim();
                        // STARTNAME is the fixed prefix in the SQL followed by the month text. The
                        // new row is inserted already enabled, and the ISENABLE flag on other rows
                        // is left as it is.
                        DbCommand cmdDetail = dbWrapper.GetSqlStringCommand("INSERT INTO [cw_design_startusing]([GID],[STARTNAME],[STARTMONTH],[CORPID],[ISDELETE],[DELETEUSER],[DELETETIME],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME],[ISENABLE]) VALUES(@GID,'账套'+@STARTMONTH,@STARTMONTH,@CORPID,0,@USERID,GETDATE(),@USERID,GETDATE(),@USERID,GETDATE(),1)");
                        dbWrapper.AddInParameter(cmdDetail, "@GID", DbType.String, companygid);
                        dbWrapper.AddInParameter(cmdDetail, "@STARTMONTH", DbType.String, STARTMONTH);
                        dbWrapper.AddInParameter(cmdDetail, "@CORPID", DbType.String, strCOMPANYID ?? "");
                        dbWrapper.AddInParameter(cmdDetail, "@USERID", DbType.String, strUSERID ?? "");
                        dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                        //删除上年结转信息
                        cmdDetail = dbWrapper.GetSqlStringCommand("delete from [cw_carry_over]");
                        // Every row of cw_carry_over is deleted, with no filter.
                        dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                        //修改账套日期
                        strSql = "select top 1 [YEAR] from cw_accitems_gl WITH(NOLOCK) where [YEAR]='" + STARTMONTH.Trim().Substring(0, 4).Replace("'", "''") + "'";
                        // The old year is searched in three steps: first the target year itself,
                        // then the year of the ledger item referenced by a template detail row,
                        // then the latest year among non-deleted ledger items. An empty result
                        // means all three searches found nothing.
                        string YEAR = da.GetStrSQL("YEAR", strSql);
                        if (YEAR == "")
                        {
                            strSql = "select top 1 [YEAR] from cw_accitems_gl WITH(NOLOCK) where GID in (select top 1 [ACCGID] from cw_sofp_template_detail WITH(NOLOCK))";
                            YEAR = da.GetStrSQL("YEAR", strSql);
                            if (YEAR == "")
                            {
                                strSql = "select top 1 [YEAR] from cw_accitems_gl WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is null) order by [YEAR] desc,[MONTH] desc";
                                YEAR = da.GetStrSQL("YEAR", strSql);
                            }
                        }
                        // With no old year known, the updates below have no WHERE clause: every
                        // ledger item, currency rate and template row is moved to the new year,
                        // and the first four characters of ACCDATE are replaced by it.
                        if (YEAR == "")
                        {
                            //修改年份
                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_accitems_gl SET [YEAR]=@YEAR,[MONTH]=@MONTH");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@MONTH", DbType.String, STARTMONTH.Trim().Substring(5, 2));
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            // Stamping STARTGID on ledger items is what later makes isISENABLE and
                            // the removal branch treat this set as in use.
                            cmdDetail = dbWrapper.GetSqlStringCommand("update [cw_genleg_accitems] set ACCDATE=replace(ACCDATE,substring(ACCDATE,1,4),@YEAR),[YEAR]=@YEAR,STARTGID=@STARTGID");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@STARTGID", DbType.String, companygid);
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_currency_rate SET ACCDATE=replace(ACCDATE,substring(ACCDATE,1,4),@YEAR)");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_pl_template set ACCDATE=replace(ACCDATE,substring(ACCDATE,1,4),@YEAR)");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_sofp_template set ACCDATE=replace(ACCDATE,substring(ACCDATE,1,4),@YEAR)");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);
                        }
                        else { 
                            //修改年份
                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_accitems_gl SET [YEAR]=@YEAR,[MONTH]=@MONTH where [YEAR]=@OLDYEAR");
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@MONTH", DbType.String, STARTMONTH.Trim().Substring(5, 2));
                            dbWrapper.AddInParameter(cmdDetail, "@OLDYEAR", DbType.String, YEAR);
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            cmdDetail = dbWrapper.GetSqlStringCommand("update [cw_genleg_accitems] set ACCDATE=replace(ACCDATE,@OLDYEAR,@YEAR),[YEAR]=@YEAR,STARTGID=@STARTGID where [YEAR]=@OLDYEAR");
                            dbWrapper.AddInParameter(cmdDetail, "@OLDYEAR", DbType.String, YEAR);
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@STARTGID", DbType.String, companygid);
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            // The currency rate update has no WHERE clause, so every rate row
                            // whose ACCDATE contains the old year text changes.
                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_currency_rate SET ACCDATE=replace(ACCDATE,@OLDYEAR,@YEAR)");
                            dbWrapper.AddInParameter(cmdDetail, "@OLDYEAR", DbType.String, YEAR);
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            // Templates are limited to an ACCDATE that starts with the old year,
                            // and in this branch they are also linked to the new set through
                            // STARTGID.
                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_pl_template set ACCDATE=replace(ACCDATE,@OLDYEAR,@YEAR),STARTGID=@STARTGID where [ACCDATE] like @OLDYEAR+'%'");
                            dbWrapper.AddInParameter(cmdDetail, "@OLDYEAR", DbType.String, YEAR);
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@STARTGID", DbType.String, companygid);
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);

                            cmdDetail = dbWrapper.GetSqlStringCommand("UPDATE cw_sofp_template set ACCDATE=replace(ACCDATE,@OLDYEAR,@YEAR),STARTGID=@STARTGID where [ACCDATE] like @OLDYEAR+'%'");
                            dbWrapper.AddInParameter(cmdDetail, "@OLDYEAR", DbType.String, YEAR);
                            dbWrapper.AddInParameter(cmdDetail, "@YEAR", DbType.String, STARTMONTH.Trim().Substring(0, 4));
                            dbWrapper.AddInParameter(cmdDetail, "@STARTGID", DbType.String, companygid);
                            dbWrapper.ExecuteNonQuery(cmdDetail, dt);
                        }
                    }
                    else
                    {
                        da = new EntityDA.T_ALL_DA();
                        // Removal is blocked when any ledger item points at any non-deleted set
                        // for that STARTMONTH, matched by month rather than by GID and across all
                        // companies.
                        strSql = "select count(*) as iSTART from cw_genleg_accitems WITH(NOLOCK) where STARTGID in (select gid from cw_design_startusing where STARTMONTH='" + STARTMONTH.Trim().Replace("'", "''") + "' and (ISDELETE=0 or ISDELETE is null))";
                        iSTART = int.Parse(da.GetStrSQL("iSTART", strSql));
                        if (iSTART > 0)
                        {
                            dt.Rollback();
                            result.Success = false;
                            result.Message = "账套已经被使用，不允许更改！";
                            return result;
                        }
                        //删除帐套记录
                        DbCommand cmdDetail = dbWrapper.GetSqlStringCommand("delete from [cw_design_startusing] where STARTMONTH=@STARTMONTH and (ISDELETE=0 or ISDELETE is null)");
                        dbWrapper.AddInParameter(cmdDetail, "@STARTMONTH", DbType.String, STARTMONTH);
                        dbWrapper.ExecuteNonQuery(cmdDetail, dt);
                    }
                    #endregion

                    #region 保存
                    dt.Commit();
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any failure, including a parse or substring error, rolls back every insert,
                    // delete and year change made in this call.
                    dt.Rollback();
                    result.Success = false;
                    result.Message = "操作错误，请重试！";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "操作成功";

            return result;
        }

        /// <summary>
        /// 获取账套
        /// </summary>
        public static string GetSTARTMONTH(string STARTGID, string strCompanyID)
        {
            EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
            
            // The month is taken from the whole table, not limited by STARTGID or company. The
            // text ordering puts the latest yyyy-MM value first.
            string strSql = "select top 1 STARTMONTH from [cw_design_startusing] WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc";
            string strSTARTMONTH = da.GetStrSQL("STARTMONTH", strSql);
            // An empty result is turned into "-1"; any other value is returned trimmed.
            if (strSTARTMONTH.Trim() == "") return "-1"; else return strSTARTMONTH.Trim();
        }
    }
}
