/*
 * Produces a two-sided balance report per template and accounting period, where each report row
 * sits in cw_sofp_template and its amounts come from detail rows in cw_sofp_template_detail linked
 * by LINKGID and LINKNUM. GetDataList and GetDetailList read rows and map them to entities for
 * display, and GetDataListStr returns captioned SQL text for callers to run. A recount first calls
 * isSaveRow, which copies an earlier period's rows into the requested period when it has none.
 * SaveRow then calls SaveRowDetail for each row side to refresh detail amounts from
 * cw_genleg_accitems, rolls the details up into the row columns, and fills fixed subtotal rows.
 * All SQL is built as text, with values passed through SqlEscape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.UI;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Web;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.RptCwSofpEntity;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.DAL.RptCwSofpDAL
{
    /// <summary>
    /// All members are static and share no fields; every call gets its own connection, either from
    /// DatabaseFactory (Enterprise Library) or from SqlHelper with a local transaction.
    /// </summary>
    public class RptCwSofpDAL
    {
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <returns></returns>
        public static List<RptCwSofpEntity> GetDataList(string TEMPLATE, string ACCDATE, String USERID, string SHOWNAME, string companyid, string sort = null)
        {
            var strSql = new System.Text.StringBuilder();

            // The base query has no ORDER BY, so the ordering is added here; SaveRow and
            // GetDataListSQL's other callers add their own or wrap the query.
            string sqlSearch = GetDataListSQL(TEMPLATE, ACCDATE, companyid);
            strSql.Append(sqlSearch);
            //拼装排序字符串
            string sortstr = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // When the sort string is empty, the rows fall back to LINENUM so the report keeps its
            // line order; a non-empty sort string is appended directly after "order by".
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else 
            { 
                strSql.Append(" order by LINENUM");
            }

            // SetData runs the finished text and maps every returned row.
            return SetData(strSql);
        }

        public static string GetDataListStr(string TEMPLATE, string ACCDATE, string companyid)
        {
            var strSql = new System.Text.StringBuilder();

            string sqlSearch = GetDataListSQL(TEMPLATE, ACCDATE, companyid);
            // Wraps the base query as derived table a, renames each column to a display caption,
            // and turns STARTGID, CORPID and MODIFIEDUSER into names through correlated top-1
            // subqueries; a missing match yields NULL for that caption.
            strSql.Append(@"select GID as 唯一编码,TEMPLATE as 模板名称,ACCDATE as 会计期间,LINENUM as 行号,LINENUM1 as 行次,ACCTYPE as 资产,QTYLASTBLC as 期末余额,QTYYEARBLC as 年初余额,LINENUM2 as 行次2,ACCTYPE2 as [负债和所有者权益（或股东权益）],QTYLASTBLC2 as 期末余额2,QTYYEARBLC2 as 年初余额2,(select top 1 STARTNAME from [cw_design_startusing] where gid=a.STARTGID and (ISDELETE=0 or ISDELETE is null)) as 账套启用,(select top 1 [NAME] from [company] where gid=a.CORPID) as 分公司,(select top 1 SHOWNAME from [user] where gid=a.MODIFIEDUSER) as 更改操作人,MODIFIEDTIME as 更改操作时间 from (");
            strSql.Append(sqlSearch);
            // SQL Server rejects ORDER BY inside a derived table without TOP, so the ordering
            // belongs to the outer query. This is also why GetDataListSQL must stay unordered.
            strSql.Append(") as a order by LINENUM");
            // Only the SQL text is returned; the caller executes it.
            return strSql.ToString();
        }

        public static string GetDataListSQL(string TEMPLATE, string ACCDATE, string companyid)
        {
            var strSql = new System.Text.StringBuilder();
            // TEMPLATE and ACCDATE are compared as text, so ACCDATE must match the stored
            // year-month form exactly (the form that parses once "-01" is appended). NOLOCK reads
            // can include uncommitted rows.
            strSql.Append("select * from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + SqlEscape(TEMPLATE) + "' and ACCDATE='" + SqlEscape(ACCDATE) + "'");
            return strSql.ToString();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubling quotes keeps a value inside its literal, so ab'c becomes ab''c. A null
            // input returns null, which string concatenation renders as nothing, so a null
            // TEMPLATE ends up matching TEMPLATE=''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<RptCwSofpEntity> SetData(StringBuilder strSql)
        {
            List<RptCwSofpEntity> list = new List<RptCwSofpEntity>();

            // CreateDatabase() with no name uses the default database in the application
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // dt is a data reader, not a table; the using block disposes it even if mapping throws
            // partway through.
            using (IDataReader dt = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dt.Read())
                {
                    RptCwSofpEntity model = new RptCwSofpEntity();
                    // A SQL NULL arrives as DBNull.Value rather than null, so Convert.ToString is
                    // what turns it into an empty string here and in the other string fields.
                    model.GID = dt["GID"] == null ? "" : Convert.ToString(dt["GID"]);
                    model.TEMPLATE = dt["TEMPLATE"] == null ? "" : Convert.ToString(dt["TEMPLATE"]);
                    model.ACCDATE = dt["ACCDATE"] == null ? "" : Convert.ToString(dt["ACCDATE"]);
                    // LINENUM must be non-NULL, because Convert.ToInt32 throws on DBNull.Value and
                    // so ends the whole read.
                    model.LINENUM = dt["LINENUM"] == null ? 0 : Convert.ToInt32(dt["LINENUM"]);
                    model.LINENUM1 = dt["LINENUM1"] == null ? "" : Convert.ToString(dt["LINENUM1"]);
                    // Spaces become "&nbsp" so that runs of spaces in the account label are not
                    // collapsed when the text is shown as HTML. The same is done for ACCTYPE2.
                    model.ACCTYPE = dt["ACCTYPE"] == null ? "" : Convert.ToString(dt["ACCTYPE"]).Replace(" ","&nbsp");
                    model.QTYLASTBLC = dt["QTYLASTBLC"] == null ? "" : Convert.ToString(dt["QTYLASTBLC"]);
                    model.QTYYEARBLC = dt["QTYYEARBLC"] == null ? "" : Convert.ToString(dt["QTYYEARBLC"]);

                    //特殊判断,如果行号是 第1行 或者 第14行  数据单元格为空
                    if (model.LINENUM == 1 || model.LINENUM == 14) {
                        // Left-side amounts are blanked for LINENUM 1 and 14 whatever the database
                        // holds. SaveRow still writes a right-side total into row 14, and that
                        // total stays visible because the right side uses a separate list of rows.
                        model.QTYLASTBLC = "";
                        model.QTYYEARBLC = "";
                    }

                    model.LINENUM2 = dt["LINENUM2"] == null ? "" : Convert.ToString(dt["LINENUM2"]);
                    model.ACCTYPE2 = dt["ACCTYPE2"] == null ? "" : Convert.ToString(dt["ACCTYPE2"]).Replace(" ", "&nbsp");
                    model.QTYLASTBLC2 = dt["QTYLASTBLC2"] == null ? "" : Convert.ToString(dt["QTYLASTBLC2"]);
                    model.QTYYEARBLC2 = dt["QTYYEARBLC2"] == null ? "" : Convert.ToString(dt["QTYYEARBLC2"]);

                    //特殊判断,如果行号是 第1、15、25、32行  数据单元格为空
                    if (model.LINENUM == 1 || model.LINENUM == 15 || model.LINENUM == 25 || model.LINENUM == 32)
                    {
                        // Right-side amounts are blanked for LINENUM 1, 15, 25 and 32. Row 1 is in
                        // both lists, so both of its sides show empty.
                        model.QTYLASTBLC2 = "";
                        model.QTYYEARBLC2 = "";
                    }

                    model.STARTGID = dt["STARTGID"] == null ? "" : Convert.ToString(dt["STARTGID"]);
                    model.CORPID = dt["CORPID"] == null ? "" : Convert.ToString(dt["CORPID"]);
                    model.MODIFIEDUSER = dt["MODIFIEDUSER"] == null ? "" : Convert.ToString(dt["MODIFIEDUSER"]);
                    // MODIFIEDTIME is set only when its text is non-empty and contains neither
                    // 0001 (the DateTime.MinValue year) nor 1900 (the SQL Server base date).
                    // DBNull's text is empty, so a NULL time also leaves the property at its
                    // default. The test reads the culture-formatted text.
                    if (dt["MODIFIEDTIME"] != null && dt["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0
                        && dt["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dt["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(dt["MODIFIEDTIME"]);
                    }
                    list.Add(model);
                }
                dt.Close();
            }

            return list;
        }

        /// <summary>
        /// 获取数据列表 凭证详情
        /// </summary>
        /// <returns></returns>
        public static List<RptCwSofpDetailEntity> GetDetailList(string ACCDATE, string strCondition, string companyid)
        {
            var strSql = new System.Text.StringBuilder();
            // Adds three computed columns. ACCNAME and ACCIDNAME (ACCID-ACCNAME) come from
            // cw_accitems_gl for the row's ACCGID in ACCDATE's year, and ISNULL turns a missing
            // account into ''. ACCDATE comes from the parent template row through LINKGID.
            // Converting the literal 'YYYY-MM-01' with style 23 leaves it unchanged, so
            // SUBSTRING(...,1,4) simply yields 'YYYY'.
            strSql.Append("SELECT *,ACCNAME=ISNULL((select top 1 ACCNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_sofp_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'"+SqlEscape(ACCDATE)+"-01',23),1,4)),''),ACCDATE=(select top 1 ACCDATE from cw_sofp_template WITH(NOLOCK) where GID=cw_sofp_template_detail.LINKGID),ACCIDNAME=ISNULL((select top 1 (ACCID+'-'+ACCNAME) as ACCIDNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_sofp_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'"+SqlEscape(ACCDATE)+"-01',23),1,4)),'') from cw_sofp_template_detail WITH(NOLOCK) where 1=1");
            // strCondition is a SQL fragment built by the caller and appended after "and" as
            // given, so it must already be valid SQL with its own quoting. An empty condition
            // returns every detail row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Ordering by LINENUM, then MODIFIEDTIME, keeps detail rows for the same line together
            // in insertion-time order.
            strSql.Append(" order by LINENUM,MODIFIEDTIME");
            return SetDetail(strSql);
        }

        /// <summary>
        /// 绑定凭证详情列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<RptCwSofpDetailEntity> SetDetail(StringBuilder strSql)
        {

            // This mapping expects GetDetailList's query shape: the ACCNAME, ACCDATE and ACCIDNAME
            // columns are computed aliases, and a reader missing any of them throws when indexed.
            List<RptCwSofpDetailEntity> list = new List<RptCwSofpDetailEntity>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dt = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dt.Read())
                {
                    RptCwSofpDetailEntity model = new RptCwSofpDetailEntity();
                    model.GID = dt["GID"] == null ? "" : Convert.ToString(dt["GID"]);
                    model.LINKGID = dt["LINKGID"] == null ? "" : Convert.ToString(dt["LINKGID"]);
                    model.LINKNUM = dt["LINKNUM"] == null ? "" : Convert.ToString(dt["LINKNUM"]);
                    model.ACCGID = dt["ACCGID"] == null ? "" : Convert.ToString(dt["ACCGID"]);
                    model.LINENUM = dt["LINENUM"] == null ? 0 : Convert.ToInt32(dt["LINENUM"]);
                    model.OPERATORS = dt["OPERATORS"] == null ? "" : Convert.ToString(dt["OPERATORS"]);
                    model.ACCESS = dt["ACCESS"] == null ? "" : Convert.ToString(dt["ACCESS"]);
                    // The amounts are decimals here, unlike the string amounts in SetData, and a
                    // NULL amount throws in Convert.ToDecimal. The same holds for LINENUM on the
                    // line above.
                    model.QTYLASTBLC = dt["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(dt["QTYLASTBLC"]);
                    model.QTYYEARBLC = dt["QTYYEARBLC"] == null ? 0 : Convert.ToDecimal(dt["QTYYEARBLC"]);
                    model.MODIFIEDUSER = dt["MODIFIEDUSER"] == null ? "" : Convert.ToString(dt["MODIFIEDUSER"]);
                    // The same placeholder-date filter as SetData applies: empty, NULL, 0001 and
                    // 1900 times leave MODIFIEDTIME at its default.
                    if (dt["MODIFIEDTIME"] != null && dt["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0
                        && dt["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dt["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(dt["MODIFIEDTIME"]);
                    }

                    model.ACCNAME = dt["ACCNAME"] == null ? "" : Convert.ToString(dt["ACCNAME"]);
                    model.ACCDATE = dt["ACCDATE"] == null ? "" : Convert.ToString(dt["ACCDATE"]);
                    model.ACCIDNAME = dt["ACCIDNAME"] == null ? "" : Convert.ToString(dt["ACCIDNAME"]);
                    list.Add(model);
                }
                dt.Close();
            }

            return list;
        }

        /// <summary>
        /// 删除详情一条记录 
        /// </summary> 
        public static DBResult DeleteDetail(RptCwSofpDetailEntity head)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            // The single delete still runs on an explicit connection and transaction, so a failure
            // is rolled back before the result is returned.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    //删除子表   
                    DbCommand subComm = db.GetSqlStringCommand("delete from cw_sofp_template_detail where GID='" + SqlEscape(head.GID.ToString().Trim()) + "'");
                    // The delete matches one GID after trimming and escaping it. A null GID throws
                    // inside the try and is reported as a failure, while a GID that matches
                    // nothing still reports success.
                    db.ExecuteNonQuery(subComm, trans);

                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any exception is rolled back and turned into Success=false with a retry
                    // message; the exception itself is not passed on.
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试!";
                    return result;
                }
            }
            // Success is reported only after the commit and the disposal of the connection.
            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// 重新计算
        /// ACCTYPE 资产 余额
        ///         借方期初 余额
        ///         贷方期初 余额
        /// ACCTYPE 负债和所有者权益 期限 余额
        ///         借方余额 期限 余额
        ///         贷方余额 期限 余额
        /// </summary>
        public static void GetRecount(string TEMPLATE, string ACCDATE, String USERID, string companyid)
        {
            //检查是否保存过模板数据，如果没有保存过，则取上月的值
            isSaveRow(TEMPLATE, ACCDATE, USERID, companyid);

            //保存数据
            SaveRow(TEMPLATE, ACCDATE, companyid);
        }

        /// <summary>
        /// 保存子表计算
        /// </summary>
        public static void SaveRowDetail(string ACCDATE,string strCondition)
        {
            // Appending "-01" turns the year-month into a parseable date, so a malformed ACCDATE
            // throws here before any transaction is opened.
            string _accdate = ACCDATE + "-01";
            string _accyear = DateTime.Parse(_accdate).Year.ToString();
            // The value is escaped after parsing. The Substring(0,4) calls below need at least
            // four characters to take the year.
            ACCDATE = SqlEscape(ACCDATE);
            SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                int _key = 0;
                //ACCTYPE 余额  strCondition=linkgid='' and linknum=''
                string strSql = "update cw_sofp_template_detail set QTYYEARBLC=isnull((select QTYYEARBLC from (select LINKGID,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC from cw_genleg_accitems WITH(NOLOCK) where IsInitialEntry=1 and ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and [YEAR]='" + ACCDATE.Trim().Substring(0, 4) + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='余额' and " + strCondition;
                // The first three updates fill QTYYEARBLC (the year-opening amount) from
                // cw_genleg_accitems rows with IsInitialEntry=1. These rows are summed per
                // LINKGID, restricted to the newest non-deleted cw_design_startusing by STARTMONTH
                // and to ACCDATE's year. ACCESS='余额' takes the summed QTYYEARBLC, and isnull
                // writes 0 when no ledger row matches the ACCGID.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -2;

                //ACCTYPE 期初借方
                strSql = "update cw_sofp_template_detail set QTYYEARBLC=isnull((select QTYYEARDR from (select LINKGID,isnull(sum(QTYYEARDR),0) as QTYYEARDR from cw_genleg_accitems WITH(NOLOCK) where IsInitialEntry=1 and ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and [YEAR]='" + ACCDATE.Trim().Substring(0, 4) + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='借方余额' and " + strCondition;
                // For ACCESS='借方余额' the opening amount is the summed QTYYEARDR column instead.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -3;

                //ACCTYPE 期初贷方
                strSql = "update cw_sofp_template_detail set QTYYEARBLC=isnull((select QTYYEARCR from (select LINKGID,isnull(sum(QTYYEARCR),0) as QTYYEARCR from cw_genleg_accitems WITH(NOLOCK) where IsInitialEntry=1 and ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and [YEAR]='" + ACCDATE.Trim().Substring(0, 4) + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='贷方余额' and " + strCondition;
                // For ACCESS='贷方余额' the opening amount is the summed QTYYEARCR column.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -4;

                //ACCTYPE 余额
                strSql = "update cw_sofp_template_detail set QTYLASTBLC=isnull((select QTYLASTBLC from (select LINKGID,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC from cw_genleg_accitems WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and ACCDATE='" + ACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='余额' and " + strCondition;
                // The next three updates fill QTYLASTBLC (the closing amount) from ledger rows of
                // exactly this ACCDATE, without the IsInitialEntry filter. For ACCESS='余额' the sum
                // is taken as is.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -5;

                //ACCTYPE 期末借方
                strSql = "update cw_sofp_template_detail set QTYLASTBLC=isnull((select (case when DC='贷' then (-QTYLASTBLC) ELSE QTYLASTBLC END) as QTYLASTBLC from (select LINKGID,DC=(SELECT top 1 DC from cw_accitems_gl where gid=cw_genleg_accitems.LINKGID),isnull(sum(QTYLASTBLC),0) as QTYLASTBLC from cw_genleg_accitems WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and ACCDATE='" + ACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='借方余额' and " + strCondition;
                // For ACCESS='借方余额' the summed closing amount is negated when the account's DC in
                // cw_accitems_gl is '贷'. For example, a ledger sum of 500 on a '贷' account is
                // stored as -500, and on a '借' account as 500.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -6;

                //ACCTYPE 期末贷方
                strSql = "update cw_sofp_template_detail set QTYLASTBLC=isnull((select (case when DC='借' then (-QTYLASTBLC) ELSE QTYLASTBLC END) as QTYLASTBLC from (select LINKGID,DC=(SELECT top 1 DC from cw_accitems_gl where gid=cw_genleg_accitems.LINKGID),isnull(sum(QTYLASTBLC),0) as QTYLASTBLC from cw_genleg_accitems WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID=(select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc) and ACCDATE='" + ACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_sofp_template_detail.ACCGID),0) where ACCESS='贷方余额' and " + strCondition;
                // This mirrors the previous update for ACCESS='贷方余额': the sum is negated when DC
                // is '借', so a ledger sum of 500 on a '借' account is stored as -500.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                _key = -7;

                _key = 1;
                // The commit happens only after all six updates succeed, so one line's detail rows
                // are refreshed all together or not at all.
                tran.Commit();
            }
            catch (Exception)
            {
                // The exception is rolled back and not rethrown, so SaveRow carries on and rolls
                // up whatever detail amounts were already stored for that line.
                tran.Rollback();
            }
            finally
            {
                // The shared SqlHelper connection is closed before the transaction object is
                // disposed.
                SqlHelper.CloseConnection();
                tran.Dispose();
            }
        }
        
        /// <summary>
        /// 保存模板数据
        /// </summary>
        public static void SaveRow(string TEMPLATE, string ACCDATE, string companyid)
        {
            // Parsing makes a malformed ACCDATE throw before any detail or template update runs.
            string _accdate = ACCDATE + "-01";
            string _accyear = DateTime.Parse(_accdate).Year.ToString();
            //主表获取数据
            T_ALL_DA da = new T_ALL_DA();
            // This reuses the unordered base query and orders it by LINENUM, so the detail refresh
            // walks the rows in report order.
            string strSql = GetDataListSQL(TEMPLATE, ACCDATE, companyid) + " order by LINENUM"; 
            DataSet dt = da.GetAllSQL(strSql);
                
            //子表计算
            if (dt != null)
            {
                if (dt.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Tables[0].Rows.Count; i++)
                    {
                        // Each template row is refreshed twice: once for detail rows linked
                        // through LINKNUM=LINENUM1 (left side) and once through LINKNUM=LINENUM2
                        // (right side). Each call opens its own transaction, so 40 template rows
                        // mean 80 calls of six updates each.
                        string linkstr = "LINKGID='" + SqlEscape(dt.Tables[0].Rows[i]["GID"].ToString()) + "' and LINKNUM='" + SqlEscape(dt.Tables[0].Rows[i]["LINENUM1"].ToString()) + "'";
                        SaveRowDetail(ACCDATE, linkstr);
                        linkstr = "LINKGID='" + SqlEscape(dt.Tables[0].Rows[i]["GID"].ToString()) + "' and LINKNUM='" + SqlEscape(dt.Tables[0].Rows[i]["LINENUM2"].ToString()) + "'";
                        SaveRowDetail(ACCDATE, linkstr);
                    }
                }
            }

            // Escaping happens only after the loop, because SaveRowDetail escapes ACCDATE itself,
            // and an already-escaped value would have its quotes doubled twice.
            TEMPLATE = SqlEscape(TEMPLATE);
            ACCDATE = SqlEscape(ACCDATE);

            //主表赋值
            SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            try
            {
                int _key = 0;
                //LINENUM1
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum((case when OPERATORS='-' then (-QTYLASTBLC) ELSE QTYLASTBLC end)) from cw_sofp_template_detail WITH(NOLOCK) where LINKGID=cw_sofp_template.GID and LINKNUM=cw_sofp_template.LINENUM1),0),QTYYEARBLC=isnull((select sum((case when OPERATORS='-' then (-QTYYEARBLC) ELSE QTYYEARBLC end)) from cw_sofp_template_detail WITH(NOLOCK) where LINKGID=cw_sofp_template.GID and LINKNUM=cw_sofp_template.LINENUM1),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "'";
                _key = -2;
                // Every row of the period gets its left columns set to the signed sum of its
                // LINENUM1 details, with OPERATORS '-' subtracting. For example, details of 100
                // and '-' 30 give 70, and a row with no details gets 0.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                //LINENUM2
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum((case when OPERATORS='-' then (-QTYLASTBLC) ELSE QTYLASTBLC end)) from cw_sofp_template_detail WITH(NOLOCK) where LINKGID=cw_sofp_template.GID and LINKNUM=cw_sofp_template.LINENUM2),0),QTYYEARBLC2=isnull((select sum((case when OPERATORS='-' then (-QTYYEARBLC) ELSE QTYYEARBLC end)) from cw_sofp_template_detail where LINKGID=cw_sofp_template.GID and LINKNUM=cw_sofp_template.LINENUM2),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "'";
                _key = -3;
                // Same roll-up for the right columns, using detail rows whose LINKNUM equals
                // LINENUM2.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                _key = 1;
                tran.Commit();
            }
            catch (Exception)
            {
                // Unlike SaveRowDetail, a failure here is rethrown after the rollback, and the
                // subtotal phase below never runs.
                tran.Rollback();
                throw;
            }
            finally
            {
                SqlHelper.CloseConnection();
                tran.Dispose();
            }

            //合计数据
            tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
            // Subtotals run in a second transaction after the roll-up has committed. Their order
            // matters, because later statements read totals written earlier in this same
            // transaction.
            try
            {
                int _key = 0;
                //主表   '01','02','03','04','05','06','07','08','09','10'
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='01' or LINENUM1='02' or LINENUM1='03' or LINENUM1='04' or LINENUM1='05' or LINENUM1='06' or LINENUM1='07' or LINENUM1='08' or LINENUM1='09' or LINENUM1='10')),0),QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='01' or LINENUM1='02' or LINENUM1='03' or LINENUM1='04' or LINENUM1='05' or LINENUM1='06' or LINENUM1='07' or LINENUM1='08' or LINENUM1='09' or LINENUM1='10')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=12";
                _key = -4;
                // Row LINENUM 12 gets the sum of the rows whose LINENUM1 is '01' through '10'.
                // These are text comparisons, so LINENUM1 must be stored zero-padded: '1' would
                // not match '01'.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                //'11','12'
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='11' or LINENUM1='12')),0),QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='11' or LINENUM1='12')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=16";
                _key = -5;
                // Row LINENUM 16 gets the sum of LINENUM1 '11' and '12'.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                //'13','14'
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(case when LINENUM1='14' then (-QTYLASTBLC) else QTYLASTBLC end) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='13' or LINENUM1='14')),0),QTYYEARBLC=isnull((select sum(case when LINENUM1='14' then (-QTYYEARBLC) else QTYYEARBLC end) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='13' or LINENUM1='14')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=20";
                _key = -6;
                // Row LINENUM 20 gets line '13' minus line '14'; for example, 1000 and 200 give
                // 800.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                //'13','14','15','16','17'
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(case when LINENUM1='14' then (-QTYLASTBLC) else QTYLASTBLC end) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='13' or LINENUM1='14' or LINENUM1='15' or LINENUM1='16' or LINENUM1='17')),0),QTYYEARBLC=isnull((select sum(case when LINENUM1='14' then (-QTYYEARBLC) else QTYYEARBLC end) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='13' or LINENUM1='14' or LINENUM1='15' or LINENUM1='16' or LINENUM1='17')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=24";
                _key = -7;
                // Row LINENUM 24 gets '13' minus '14' plus '15', '16' and '17', with '14' negated
                // as in the previous step.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                //'18','19','20'
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='18' or LINENUM1='19' or LINENUM1='20')),0),QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM1='18' or LINENUM1='19' or LINENUM1='20')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=29";
                _key = -8;
                // Row LINENUM 29 gets the sum of LINENUM1 '18', '19' and '20'.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                strSql = "update cw_sofp_template set QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=12 or LINENUM=16 or LINENUM=24 or LINENUM=29)),0),QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=12 or LINENUM=16 or LINENUM=24 or LINENUM=29)),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=30";
                _key = -9;
                // Row LINENUM 30 sums the rows at LINENUM 12, 16, 24 and 29, which hold the totals
                // just written, so it must run after them; for example, 10+20+30+40 gives 100.
                // LINENUM is the row position, while LINENUM1 is the line label.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                //'21','22','23','24', '25','26','27','28', '29','30','31','32'
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum(QTYLASTBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='21' or LINENUM2='22' or LINENUM2='23' or LINENUM2='24' or LINENUM2='25' or LINENUM2='26' or LINENUM2='27' or LINENUM2='28' or LINENUM2='29' or LINENUM2='30' or LINENUM2='31' or LINENUM2='32')),0),QTYYEARBLC2=isnull((select sum(QTYYEARBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='21' or LINENUM2='22' or LINENUM2='23' or LINENUM2='24' or LINENUM2='25' or LINENUM2='26' or LINENUM2='27' or LINENUM2='28' or LINENUM2='29' or LINENUM2='30' or LINENUM2='31' or LINENUM2='32')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=14";
                _key = -10;
                // The right side starts here. Row LINENUM 14 gets the sum of LINENUM2 '21' through
                // '32' in the ...2 columns only, leaving the row's left columns untouched.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                //'33','34','35'
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum(QTYLASTBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='33' or LINENUM2='34' or LINENUM2='35')),0),QTYYEARBLC2=isnull((select sum(QTYYEARBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='33' or LINENUM2='34' or LINENUM2='35')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=20";
                _key = -11;
                // Row LINENUM 20's right columns get LINENUM2 '33' to '35'. Its left columns keep
                // the 13-minus-14 total, because the two sides are separate columns.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum(QTYLASTBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=14 or LINENUM=20)),0),QTYYEARBLC2=isnull((select sum(QTYYEARBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=14 or LINENUM=20)),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=22";
                _key = -12;
                // Row LINENUM 22's right columns get the sum of the totals in rows 14 and 20.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                //'36','37','38','40'
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum(QTYLASTBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='36' or LINENUM2='37' or LINENUM2='38' or LINENUM2='40')),0),QTYYEARBLC2=isnull((select sum(QTYYEARBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM2='36' or LINENUM2='37' or LINENUM2='38' or LINENUM2='40')),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=29";
                _key = -13;
                // Row LINENUM 29's right columns get the sum of LINENUM2 '36', '37', '38' and
                // '40'.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);
                strSql = "update cw_sofp_template set QTYLASTBLC2=isnull((select sum(QTYLASTBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=14 or LINENUM=20 or LINENUM=29)),0),QTYYEARBLC2=isnull((select sum(QTYYEARBLC2) from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and (LINENUM=14 or LINENUM=20 or LINENUM=29)),0) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' and LINENUM=30";
                _key = -14;
                // Row LINENUM 30's right columns sum rows 14, 20 and 29. Row 22 is left out
                // because it already equals 14 plus 20 and would count them twice.
                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                _key = 1;
                tran.Commit();
            }
            catch (Exception)
            {
                // A rollback here undoes only the subtotals; the roll-up from the first
                // transaction stays committed.
                tran.Rollback();
                throw;
            }
            finally
            {
                SqlHelper.CloseConnection();
                tran.Dispose();
            }
        }

        /// <summary>
        /// 检查是否保存过模板数据，如果没有保存过，则取上月的值
        /// </summary>
        public static void isSaveRow(string TEMPLATE, string ACCDATE, String USERID, string companyid)
        {
            // All four inputs are escaped once at the start. strMaxDate is later compared with the
            // escaped ACCDATE.
            TEMPLATE = SqlEscape(TEMPLATE);
            ACCDATE = SqlEscape(ACCDATE);
            USERID = SqlEscape(USERID);
            companyid = SqlEscape(companyid);

            T_ALL_DA da = new T_ALL_DA();
            //检查是否保存过模板数据  1
            string strMaxDate = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and ACCDATE='" + ACCDATE + "' group by ACCDATE order by ACCDATE desc");
            // When no row exists for this exact period, the lookup falls back to the greatest
            // ACCDATE in the same year (matched on its first four characters), which may fall
            // after the requested month.
            if (strMaxDate == "")
            {
                strMaxDate = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_sofp_template WITH(NOLOCK) where TEMPLATE='" + TEMPLATE + "' and SUBSTRING(convert(varchar,(ACCDATE + '-01'),23),1,4)=SUBSTRING(convert(varchar,'" + ACCDATE + "-01',23),1,4) group by ACCDATE order by ACCDATE desc");
            }
            // When rows for ACCDATE already exist, nothing is copied. When neither lookup finds a
            // period, the copy still runs, selecting source rows by that empty ACCDATE.
            if (strMaxDate != ACCDATE)
            {
                SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);
                try
                {
                    int _key = 0;
                    string strSql;

                    //主表
                    strSql = "INSERT INTO [cw_sofp_template]([GID],[TEMPLATE],[ACCDATE],[LINENUM],[LINENUM1],[ACCTYPE],[QTYLASTBLC],[QTYYEARBLC],[LINENUM2],[ACCTYPE2],[QTYLASTBLC2],[QTYYEARBLC2],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[TEMPLATE],'"+ACCDATE+"' as [ACCDATE],[LINENUM],[LINENUM1],[ACCTYPE],0 as [QTYLASTBLC],0 as [QTYYEARBLC],[LINENUM2],[ACCTYPE2],0 as [QTYLASTBLC2],0 as [QTYYEARBLC2],[STARTGID],'"+companyid+"' as [CORPID],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_sofp_template] where ACCDATE='" + strMaxDate + "' and TEMPLATE='" + TEMPLATE + "'";
                    _key = -2;
                    // Copies the source period's template rows under new GIDs into ACCDATE. All
                    // four amounts are zeroed, CORPID and MODIFIEDUSER take the caller's values,
                    // and MODIFIEDTIME is set to now.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                    //凭证
                    strSql = "INSERT INTO [cw_sofp_template_detail]([GID],[LINKGID],[LINKNUM],[ACCGID],[OPERATORS],[ACCESS],[QTYLASTBLC],[QTYYEARBLC],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[LINKGID]=(SELECT top 1 [GID] FROM [cw_sofp_template] where LINENUM=(select top 1 LINENUM from cw_sofp_template WITH(NOLOCK) where gid=cw_sofp_template_detail.LINKGID) and ACCDATE='" + ACCDATE + "' and TEMPLATE='" + TEMPLATE + "'),[LINKNUM],[ACCGID],[OPERATORS],[ACCESS],0 as [QTYLASTBLC],0 as [QTYBLC],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_sofp_template_detail] WITH(NOLOCK) where LINKGID in (SELECT [GID] FROM [cw_sofp_template] WITH(NOLOCK) where ACCDATE='" + strMaxDate + "' and TEMPLATE='" + TEMPLATE + "')";
                    _key = -3;
                    // Copies the source period's detail rows with zero amounts, relinking each one
                    // to the new template row with the same LINENUM in ACCDATE. This must follow
                    // the template insert inside the same transaction so that those rows are
                    // visible; a duplicate LINENUM makes top 1 pick any one of them.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql);

                    _key = 1;
                    // Both inserts commit together, so a period never ends up with template rows
                    // but no copied details.
                    tran.Commit();
                }
                catch (Exception)
                {
                    // The rollback and rethrow stop GetRecount before SaveRow runs on a
                    // half-copied period.
                    tran.Rollback();
                    throw;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
        }
    }
}
