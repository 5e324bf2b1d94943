/*
 * Builds and runs the SQL behind a profit-and-loss style report kept in cw_pl_template (one row
 * per report line and period) and cw_pl_template_detail (the accounts that feed each line, linked
 * by LINKGID). The read methods turn query rows into entity lists. GetDetailList and DeleteDetail
 * serve the detail rows behind a single report line. GetRecount is the recalculation entry point:
 * isSaveRow first copies the layout of an earlier period in the same year into the requested
 * period, then SaveRow fills detail amounts from checked vouchers, sums them into their lines, and
 * derives the total lines in a fixed order. Periods are text of the form yyyy-MM, passed as
 * ACCDATE throughout.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using HcUtility.Comm;
using CalbeRo.DataAccess;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.RptCwPLDAL
{
    /// <summary>
    /// Stateless: every method is static and opens its own database access, so calls share nothing
    /// but the tables.
    /// </summary>
    public class RptCwPLDAL
    {
        /// <summary>
        /// 获取报表数据列表
        /// </summary>
        public static List<Models.RptCwPLEntity.RptCwPLEntity> GetDataList(string TEMPLATE, string ACCDATE, string USERID, string SHOWNAME, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            // The base query selects every column, so SetData can read all the fields it maps.
            string SQL = GetDataListSQL(TEMPLATE, ACCDATE, companyid);
            strSql.Append(SQL);
            // When the helper yields empty text, the list falls back to report order by LINENUM.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                // LINENUM is the report line position that SaveRow's total formulas refer to.
                strSql.Append(" order by LINENUM");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 获取报表数据导出SQL
        /// </summary>
        public static string GetDataListStr(string TEMPLATE, string ACCDATE, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            string SQL = GetDataListSQL(TEMPLATE, ACCDATE, companyid);
            // Returns SQL text rather than rows. The base query is wrapped as derived table a so
            // that each row can look up a display name for its STARTGID (ignoring deleted rows),
            // its CORPID company and its MODIFIEDUSER, under the report's column captions.
            strSql.Append("select GID as 唯一编码,TEMPLATE as 模板名称,ACCDATE as 会计期间,LINENUM as 行号,ACCTYPE as 资产,QTYLASTBLC as 本年累计金额,QTYBLC as 本月金额,(select top 1 STARTNAME from [cw_design_startusing] WITH(NOLOCK) where gid=a.STARTGID and (ISDELETE=0 or ISDELETE is null)) as 账套启用,(select top 1 [NAME] from [company] WITH(NOLOCK) where gid=a.CORPID) as 分公司,(select top 1 SHOWNAME from [user] WITH(NOLOCK) where gid=a.MODIFIEDUSER) as 更改操作人,MODIFIEDTIME as 更改操作时间 from (");
            strSql.Append(SQL);
            // The derived table needs an alias to be selectable, and the outer query keeps report
            // line order.
            strSql.Append(") as a order by LINENUM");
            return strSql.ToString();
        }

        //获取数据列表SQL
        public static string GetDataListSQL(string TEMPLATE, string ACCDATE, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Rows are chosen by TEMPLATE and ACCDATE alone, so one call returns every line of one
            // report for one period.
            strSql.Append("select * from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "'");
            return strSql.ToString();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal, for example a'b
        /// becomes a''b. A null input stays null, and string concatenation then writes it as empty
        /// text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the query through the default Enterprise Library database and maps each row to a
        /// header entity. The reader is disposed by the using block even if mapping throws.
        /// </summary>
        private static List<Models.RptCwPLEntity.RptCwPLEntity> SetData(StringBuilder strSql)
        {
            List<Models.RptCwPLEntity.RptCwPLEntity> list = new List<Models.RptCwPLEntity.RptCwPLEntity>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database Db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = Db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    Models.RptCwPLEntity.RptCwPLEntity model = new Models.RptCwPLEntity.RptCwPLEntity();
                    // Convert.ToString turns a DBNull column into empty text, so missing text
                    // values come out as "".
                    model.GID = rdr["GID"] == null ? "" : Convert.ToString(rdr["GID"]);
                    model.TEMPLATE = rdr["TEMPLATE"] == null ? "" : Convert.ToString(rdr["TEMPLATE"]);
                    model.ACCDATE = rdr["ACCDATE"] == null ? "" : Convert.ToString(rdr["ACCDATE"]);
                    model.LINENUM = rdr["LINENUM"] == null ? 0 : Convert.ToInt32(rdr["LINENUM"]);
                    // Every space becomes &nbsp, so indentation inside the line caption survives
                    // when the text is shown as HTML.
                    model.ACCTYPE = rdr["ACCTYPE"] == null ? "" : Convert.ToString(rdr["ACCTYPE"]).Replace(" ", "&nbsp");
                    model.QTYLASTBLC = rdr["QTYLASTBLC"] == null ? "" : Convert.ToString(rdr["QTYLASTBLC"]);
                    model.QTYBLC = rdr["QTYBLC"] == null ? "" : Convert.ToString(rdr["QTYBLC"]);
                    model.STARTGID = rdr["STARTGID"] == null ? "" : Convert.ToString(rdr["STARTGID"]);
                    model.CORPID = rdr["CORPID"] == null ? "" : Convert.ToString(rdr["CORPID"]);
                    model.MODIFIEDUSER = rdr["MODIFIEDUSER"] == null ? "" : Convert.ToString(rdr["MODIFIEDUSER"]);
                    // Text containing 0001 or 1900, or blank text, counts as no date, and
                    // MODIFIEDTIME keeps its default.
                    if (rdr["MODIFIEDTIME"] != null && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && rdr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(rdr["MODIFIEDTIME"]);
                    }


                    list.Add(model);
                }
                rdr.Close();
            }

            return list;
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public static List<Models.RptCwPLEntity.RptCwPLDetailEntity> GetDetailList(string ACCDATE, string strCondition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Besides the detail columns, each row gets three lookups. The account name comes from
            // cw_accitems_gl for the row's ACCGID in the year of ACCDATE; that year is the first
            // four characters of ACCDATE with -01 appended. The period comes from the owning
            // header row. ACCIDNAME is ACCID and ACCNAME joined by a dash. ISNULL turns a missing
            // account into empty text.
            strSql.Append("SELECT *,ACCNAME=ISNULL((select top 1 ACCNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_pl_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'" + SqlEscape(ACCDATE) + "-01',23),1,4)),'')" +
                          ",ACCDATE=(select top 1 ACCDATE from cw_pl_template WITH(NOLOCK) where GID=cw_pl_template_detail.LINKGID)" +
                          ",ACCIDNAME=ISNULL((select top 1 (ACCID+'-'+ACCNAME) as ACCIDNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_pl_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'" + SqlEscape(ACCDATE) + "-01',23),1,4)),'') from cw_pl_template_detail WITH(NOLOCK) where 1=1");

            // The where 1=1 lets the optional condition be appended with a leading and. The
            // condition text goes into the SQL unchanged.
            if (!String.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Lines group together, and within a line the rows come in modification order.
            strSql.Append(" order by LINENUM,MODIFIEDTIME");

            return SetDetail(strSql);
        }


        /// <summary>
        /// Same mapping pattern as SetData, but for detail rows. Here the amounts are read as
        /// decimals, not text, and the three lookup columns from GetDetailList are included.
        /// </summary>
        private static List<Models.RptCwPLEntity.RptCwPLDetailEntity> SetDetail(StringBuilder strSql)
        {
            List<Models.RptCwPLEntity.RptCwPLDetailEntity> list = new List<Models.RptCwPLEntity.RptCwPLDetailEntity>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database Db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = Db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    Models.RptCwPLEntity.RptCwPLDetailEntity model = new Models.RptCwPLEntity.RptCwPLDetailEntity();
                    model.GID = rdr["GID"] == null ? "" : Convert.ToString(rdr["GID"]);
                    model.LINKGID = rdr["LINKGID"] == null ? "" : Convert.ToString(rdr["LINKGID"]);
                    model.ACCGID = rdr["ACCGID"] == null ? "" : Convert.ToString(rdr["ACCGID"]);
                    model.LINENUM = rdr["LINENUM"] == null ? 0 : Convert.ToInt32(rdr["LINENUM"]);
                    model.OPERATORS = rdr["OPERATORS"] == null ? "" : Convert.ToString(rdr["OPERATORS"]);
                    // These amounts are what SaveRowDetail writes and what SaveRow sums into the
                    // header line.
                    model.QTYLASTBLC = rdr["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(rdr["QTYLASTBLC"]);
                    model.QTYBLC = rdr["QTYBLC"] == null ? 0 : Convert.ToDecimal(rdr["QTYBLC"]);
                    model.MODIFIEDUSER = rdr["MODIFIEDUSER"] == null ? "" : Convert.ToString(rdr["MODIFIEDUSER"]);
                    // Uses the same rule as the header mapping: text containing 0001 or 1900, or
                    // blank text, leaves MODIFIEDTIME unset.
                    if (rdr["MODIFIEDTIME"] != null && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && rdr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && rdr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(rdr["MODIFIEDTIME"]);
                    }


                    model.ACCNAME = rdr["ACCNAME"] == null ? "" : Convert.ToString(rdr["ACCNAME"]);
                    model.ACCDATE = rdr["ACCDATE"] == null ? "" : Convert.ToString(rdr["ACCDATE"]);
                    model.ACCIDNAME = rdr["ACCIDNAME"] == null ? "" : Convert.ToString(rdr["ACCIDNAME"]);

                    list.Add(model);
                }
                rdr.Close();
            }

            return list;
        }


        /// <summary>
        /// 定义行删除
        /// </summary>
        public static DBResult DeleteDetail(Models.RptCwPLEntity.RptCwPLDetailEntity head)
        {
            // Success is set only after the commit. The catch returns early with a failure
            // message, so a caller can tell the two cases apart.
            DBResult dbRst = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database crmdb = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection con = crmdb.CreateConnection())
            {
                con.Open();
                System.Data.Common.DbTransaction tra = con.BeginTransaction();

                try
                {
                    System.Data.Common.DbCommand facade = crmdb.GetSqlStringCommand("delete from cw_pl_template_detail where GID=@GID");
                    // The GID is bound as a parameter, so its text never becomes part of the SQL.
                    // Only the row with that GID is deleted.
                    crmdb.AddInParameter(facade, "@GID", DbType.String, head.GID.ToString().Trim());
                    crmdb.ExecuteNonQuery(facade, tra);
                    tra.Commit();
                }
                catch (Exception)
                {
                    // Any failure in the delete or the commit undoes the transaction, leaving the
                    // row in place.
                    tra.Rollback();
                    dbRst.Success = false;
                    dbRst.Message = "删除出现错误，请重试!";
                    return dbRst;
                }
            }

            dbRst.Success = true;
            dbRst.Message = "操作成功";
            return dbRst;
        }

        //更新数据
        public static void GetRecount(string TEMPLATE, string ACCDATE, string USERID, string SHOWNAME, string companyid)
        {
            // The order matters. isSaveRow makes sure the period's header and detail rows exist
            // before SaveRow recalculates amounts on them.
            isSaveRow(TEMPLATE, ACCDATE, USERID, companyid);
            SaveRow(TEMPLATE, ACCDATE, companyid);
            return;
        }

        //保存表体部分
        public static void SaveRowDetail(string ACCDATE, string strCondition)
        {

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    CalbeRo.EntityDA.T_ALL_DA da001 = new T_ALL_DA();
                    // Loads each account referenced as ACCGID by the detail rows that match the
                    // condition, so each account is processed once even if several rows use it.
                    string SQL = "select * from cw_accitems_gl WITH(NOLOCK) where GID in (select ACCGID from cw_pl_template_detail WITH(NOLOCK) where 1=1 and " + strCondition + ")";
                    DataSet ds = da001.GetAllSQL(SQL);
                    // Each pass issues one update covering every detail row for that account under
                    // the condition. All passes share one transaction.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {

                        // The current-period amount is debit minus credit when the account side DC
                        // is D, otherwise credit minus debit, totalled over the vouchers of this
                        // period. isnull makes it 0 when no voucher matches.
                        SQL = " update cw_pl_template_detail set  QTYBLC=isnull(( select QTYBLC=(case when DC='D' then isnull((sum(QTYDR)-sum(QTYCR)),0) else isnull((sum(QTYCR)-sum(QTYDR)),0) end) from ";
                        // This inner query groups checked, non-deleted voucher lines without a
                        // carry-over type by year and account. Each group is mapped back to the
                        // GID of its account in that year, which becomes LINKGID.
                        SQL = SQL + " ( select LINKGID=(select top 1 GID from cw_accitems_gl WITH(NOLOCK) where ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]=VW_cw_vouchers_vouitems_gl.ACCYEAR),ACCID,ACCNAME,DC ,isnull(sum(AMTDR),0) as QTYDR,isnull(sum(AMTCR),0) as QTYCR ";
                        SQL = SQL + " from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is NULL) and (CarryOverType='' or CarryOverType is null) and ISCHECKED=1 and ACCDATE='" + SqlEscape(ACCDATE) + "' GROUP by ACCYEAR,ACCID,ACCNAME,DC ";
                        // The ACCID prefix match (ACCID like 'x%') pulls in the account and all
                        // accounts whose code starts with it, limited to the year of ACCDATE.
                        // Appending -01 makes yyyy-MM parse as the first day of that month, from
                        // which the year is taken.
                        SQL = SQL + " ) as a where a.LINKGID in (select GID from cw_accitems_gl WITH(NOLOCK) where ACCID like '" + SqlEscape(ds.Tables[0].Rows[i]["ACCID"].ToString()) + "%' and [YEAR]='" + DateTime.Parse(ACCDATE + "-01").Year.ToString() + "') group by DC ),0) ";
                        // The year-to-date amount uses the same debit/credit sign rule as the
                        // current-period amount.
                        SQL = SQL + " ,QTYLASTBLC=isnull(( select QTYLASTBLC=(case when DC='D' then (isnull(sum(QTYLASTDR),0)-isnull(sum(QTYLASTCR),0)) else (isnull(sum (QTYLASTCR),0)-isnull(sum(QTYLASTDR),0)) end)  from ";
                        SQL = SQL + " ( select LINKGID=(select top 1 GID from cw_accitems_gl WITH(NOLOCK) where ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]=VW_cw_vouchers_vouitems_gl.ACCYEAR),ACCID,ACCNAME,DC ,isnull(sum(AMTDR),0) as QTYLASTDR,isnull(sum(AMTCR),0) as QTYLASTCR ";
                        // Takes every voucher in the same ACCYEAR up to and including the period.
                        // This works because yyyy-MM text sorts in date order.
                        SQL = SQL + " from VW_cw_vouchers_vouitems_gl WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is NULL) and (CarryOverType='' or CarryOverType is null) and ISCHECKED=1  and ACCDATE<='" + SqlEscape(ACCDATE) + "' and ACCYEAR='" + DateTime.Parse(ACCDATE + "-01").Year.ToString() + "' GROUP by ACCYEAR,ACCID,ACCNAME,DC  ";
                        SQL = SQL + " ) as a where a.LINKGID in (select gid from cw_accitems_gl WITH(NOLOCK) where ACCID like '" + SqlEscape(ds.Tables[0].Rows[i]["ACCID"].ToString()) + "%' and [YEAR]='" + DateTime.Parse(ACCDATE + "-01").Year.ToString() + "') group by DC  ),0) ";
                        // Only rows pointing at this account and also matching the caller's
                        // condition are updated, so other lines that use the same account keep
                        // their values.
                        SQL = SQL + " where ACCGID='" + SqlEscape(ds.Tables[0].Rows[i]["GID"].ToString()) + "' and " + strCondition + "";

                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    }
                    // Commits only after every account has been updated. The catch rolls the whole
                    // batch back, so a failure leaves all detail amounts as they were.
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
        }

        //保存主档及合计级
        public static void SaveRow(string TEMPLATE, string ACCDATE, string companyid)
        {
            CalbeRo.EntityDA.T_ALL_DA da001 = new T_ALL_DA();
            // Reads the period's header rows, which supply the line GIDs whose details must be
            // refreshed first.
            string SQL = GetDataListSQL(TEMPLATE, ACCDATE, companyid) + " order by LINENUM";
            DataSet ds = da001.GetAllSQL(SQL);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Each header line's details are recalculated in their own SaveRowDetail
                        // transaction, one line at a time.
                        string strCondition = "LINKGID='" + ds.Tables[0].Rows[i]["GID"].ToString() + "'";
                        SaveRowDetail(ACCDATE, strCondition);
                    }
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                SQL = "";
                int RecountStatus = 0;
                try
                {
                    //更新合计级
                    SQL = "update cw_pl_template set QTYLASTBLC=isnull((select sum((case when OPERATORS='-' then (-QTYLASTBLC) ELSE QTYLASTBLC end)) from cw_pl_template_detail WITH(NOLOCK) where LINKGID=cw_pl_template.GID),0),QTYBLC=isnull((select sum((case when OPERATORS='-' then (-QTYBLC) ELSE QTYBLC end)) from cw_pl_template_detail WITH(NOLOCK) where LINKGID=cw_pl_template.GID),0) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "'";
                    RecountStatus = -2;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    RecountStatus = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                SQL = "";
                int RecountStatus = 0;
                try
                {
                    //更新合计级
                    SQL = "update cw_pl_template set QTYLASTBLC=isnull((select sum((case when LINENUM=1 then QTYLASTBLC else (-QTYLASTBLC) end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=1 or LINENUM=2 or LINENUM=3)),0),QTYBLC=isnull((select sum((case when LINENUM=1 then QTYBLC else (-QTYBLC) end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=1 or LINENUM=2 or LINENUM=3)),0) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and LINENUM=4";
                    RecountStatus = -3;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    RecountStatus = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                SQL = "";
                int RecountStatus = 0;
                try
                {
                    //更新合计级
                    SQL = "update cw_pl_template set QTYLASTBLC=isnull((select sum((case when (LINENUM=4 or LINENUM=5) then QTYLASTBLC else (-QTYLASTBLC) end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=4 or LINENUM=5 or LINENUM=6 or LINENUM=7 or LINENUM=8)),0),QTYBLC=isnull((select sum((case when ( LINENUM=4 or LINENUM=5) then QTYBLC else (-QTYBLC) end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=4 or LINENUM=5 or LINENUM=6 or LINENUM=7 or LINENUM=8)),0) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and LINENUM=9";
                    RecountStatus = -4;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    RecountStatus = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                SQL = "";
                int RecountStatus = 0;
                try
                {
                    SQL = "update cw_pl_template set QTYLASTBLC=isnull((select sum((case when LINENUM=12 then (-QTYLASTBLC) else QTYLASTBLC end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=9 or LINENUM=10 or LINENUM=11 or LINENUM=12)),0),QTYBLC=isnull((select sum((case when LINENUM=12 then (-QTYBLC) else QTYBLC end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=9 or LINENUM=10 or LINENUM=11 or LINENUM=12)),0) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and LINENUM=13";
                    RecountStatus = -5;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    RecountStatus = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                SQL = "";
                int RecountStatus = 0;
                try
                {
                    SQL = "update cw_pl_template set QTYLASTBLC=isnull((select sum((case when LINENUM=14 then (-QTYLASTBLC) else QTYLASTBLC end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=13 or LINENUM=14)),0),QTYBLC=isnull((select sum((case when LINENUM=14 then (-QTYBLC) else QTYBLC end)) from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and (LINENUM=13 or LINENUM=14)),0) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' and LINENUM=15";
                    RecountStatus = -6;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                    RecountStatus = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
        }

        /// <summary>
        /// 新增会计月数据
        /// </summary>
        public static void isSaveRow(string TEMPLATE, string ACCDATE, string USERID, string companyid)
        {
            //获取会计月数据检查如果有本月则退出
            string objnum = new T_ALL_DA().GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "' group by ACCDATE order by ACCDATE desc");
            // The lookup result is compared to empty text to mean that no rows exist yet for this
            // template and period.
            if (objnum == "")
            {
                // Falls back to the latest period with rows for this template in the same year,
                // comparing the first four characters of each period. The result is the source to
                // copy from, and ordering by text picks the latest yyyy-MM.
                objnum = new T_ALL_DA().GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_pl_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and SUBSTRING(convert(varchar,(ACCDATE + '-01'),23),1,4)=SUBSTRING(convert(varchar,'" + SqlEscape(ACCDATE) + "-01',23),1,4) group by ACCDATE order by ACCDATE desc");
            }

            //新增数据
            if (objnum != ACCDATE)
            {
                //如果数据库里面不存在！
                using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                {
                    try
                    {
                        // Copies every header line of the source period into the new period with
                        // new GIDs, zero amounts, and the given company and user. LINENUM and
                        // ACCTYPE are kept, so the layout carries over.
                        string SQL = "INSERT INTO [cw_pl_template]([GID],[TEMPLATE],[ACCDATE],[LINENUM],[ACCTYPE],[QTYLASTBLC],[QTYBLC],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) ";
                        SQL = SQL + "SELECT NEWID() as [GID],[TEMPLATE],'" + SqlEscape(ACCDATE) + "' as [ACCDATE],[LINENUM],[ACCTYPE],0 as [QTYLASTBLC],0 as [QTYBLC],[STARTGID],'" + SqlEscape(companyid) + "' as [CORPID],'" + SqlEscape(USERID) + "' as [MODIFIEDUSER],GETDATE() FROM [cw_pl_template] WITH(NOLOCK) where ACCDATE='" + SqlEscape(objnum) + "' and TEMPLATE='" + SqlEscape(TEMPLATE) + "'";
                        int RecountStatus = -2;
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                        SQL = "INSERT INTO [cw_pl_template_detail]([GID],[LINKGID],[ACCGID],[OPERATORS],[QTYLASTBLC],[QTYBLC],[MODIFIEDUSER],[MODIFIEDTIME]) ";
                        // Copies each detail row of the source period with zero amounts. Its new
                        // LINKGID is the header of the new period with the same LINENUM, so this
                        // must run after the header insert in the same transaction, which makes
                        // those headers visible.
                        SQL = SQL + "SELECT NEWID() as [GID],[LINKGID]=(SELECT top 1 [GID] FROM [cw_pl_template] WITH(NOLOCK) where LINENUM=(select top 1 LINENUM from cw_pl_template WITH(NOLOCK) where gid=cw_pl_template_detail.LINKGID) and ACCDATE='" + SqlEscape(ACCDATE) + "' and TEMPLATE='" + SqlEscape(TEMPLATE) + "'),[ACCGID],[OPERATORS],0 as [QTYLASTBLC],0 as [QTYBLC],'" + SqlEscape(USERID) + "' as [MODIFIEDUSER],GETDATE() FROM [cw_pl_template_detail] WITH(NOLOCK) where LINKGID in (SELECT [GID] FROM [cw_pl_template] WITH(NOLOCK) where ACCDATE='" + SqlEscape(objnum) + "' and TEMPLATE='" + SqlEscape(TEMPLATE) + "')";
                        RecountStatus = -3;
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL);
                        RecountStatus = 1;
                        // Both inserts commit together. On failure the catch rolls back both, so a
                        // period never gets headers without their details.
                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        tran.Rollback();
                    }
                    finally
                    {
                        SqlHelper.CloseConnection();
                        tran.Dispose();
                    }
                }
            }//end if
        }

    }
}
