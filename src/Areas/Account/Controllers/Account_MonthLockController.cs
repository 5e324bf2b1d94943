/*
 * Serves the month-lock and fee-lock pages and the data behind them. BsListData appends the
 * session company to the caller's filter and builds one SQL text that joins bills to their gain
 * totals. In print mode it returns that SQL text itself; otherwise it passes the text to the
 * stored procedure sMsExesqlQry and hands the result set to a report helper along with start and
 * limit. GetFeeDataList joins the caller's condition with a visibility filter from GetRangDAStr,
 * and SetFeeData maps the rows into MsOpBill objects. GetMonthList proposes the month after the
 * latest stored period, and MonthClose writes that period's row inside a transaction.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MonthDataSet;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Account_MonthLockController : Controller
    {
        //
        // GET: /Account/Account_MonthLock/
        #region 页面显示

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult FeeLockIndex()
        {
            return View();
        }

        public ActionResult Chfee_lockDetail()
        {
            return View();
        }

        #region 报表列表显示

        /// <summary>
        /// 锁单 清单显示
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="type"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string type, string printstr)
        {
            // Convert.ToString turns a missing session value into an empty string, so this filter
            // becomes CORPID='' rather than throwing.
            string companyid = "CORPID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'";
            if (!string.IsNullOrEmpty(companyid))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The company filter is ANDed after the caller's text without parentheses, so
                    // a caller condition containing OR binds looser than this AND.
                    condition = condition + " and " + companyid;
                }
                else
                {
                    condition = companyid;
                }
            }
            var sbr = new StringBuilder();

            sbr.Append("SELECT B.BSNO, B.OPLB, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS,B.FEESTATUS,B.SALE, B.OP, B.DOC");
            sbr.Append(",case B.BSSTATUS when 1 then '已锁定' else '未锁定' end as BSSTATUSREF");
            sbr.Append(",case B.FEESTATUS when 1 then '已锁定' else '未锁定' end as FEESTATUSREF");
            // A 1900-01-01 value is read as "no date" and shown empty; any other date uses CONVERT
            // style 23, which gives yyyy-mm-dd with no time part. The same rule applies to OPDATE
            // and CUSTOMDATE.
            sbr.Append(",case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            sbr.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            sbr.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            sbr.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sbr.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            sbr.Append(",G.RMBDR,G.RMBCR,G.STLRMBDR,G.STLRMBCR,G.USDDR,G.USDCR,G.STLUSDDR,G.STLUSDCR,G.OTDR,G.OTCR,G.STLOTDR,G.STLOTCR,G.TTLDR,G.TTLCR,G.STLTTLDR,G.STLTTLCR");
            // Each profit is debit minus credit within one currency group, e.g. USDDR 500 and
            // USDCR 300 give USDPROFIT 200.
            sbr.Append(",G.USDDR-G.USDCR AS USDPROFIT,G.RMBDR-G.RMBCR AS RMBPROFIT,G.OTDR-G.OTCR AS OTPROFIT,G.TTLDR-G.TTLCR AS TTLPROFIT ");
            // A credit total of zero gives fixed text instead of dividing by zero. Otherwise, with
            // TTLDR 120 and TTLCR 100, this computes 20/100*100 = 20. str(...,10,2) pads it to
            // width 10 as "     20.00", and ltrim strips the padding before "%" is appended,
            // giving "20.00%".
            sbr.Append(", (CASE WHEN (G.TTLCR)= 0 THEN '无法计算' ELSE ltrim(str((G.TTLDR-G.TTLCR) / (G.TTLCR) * 100, 10, 2)) + '%' END) AS PROFITRATE");
            sbr.Append(" FROM V_OP_BILL B ");
            // The LEFT JOIN keeps bills that have no gain summary row; their G columns come back
            // NULL.
            sbr.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");

            if (!string.IsNullOrEmpty(condition))
            {
                sbr.Append(" Where " + condition);
            }

            //排序
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sbr.Append(" order by " + sortstr);
            }
            else
            {
                sbr.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
            }

            // In print mode the response carries the SQL text as Data and the database is not
            // queried.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                var printResult = new JsonResponse() { Success = true, Message = "完成", Data = sbr.ToString() };
                return new ContentResult() { Content = JsonConvert.Serialize(printResult) };
            }
            var inCollection = new List<CustomDbParamter>();
            var paraSql = new CustomDbParamter();
            paraSql.ParameterName = "@sSQL";
            paraSql.DbType = DbType.String;
            paraSql.Direction = ParameterDirection.Input;
            paraSql.Value = sbr.ToString();
            inCollection.Add(paraSql);
            // The whole statement travels as the single @sSQL input of the stored procedure, and
            // its rows come back in the table named Result_Set, which the helper below reads by
            // that same name.
            DBDataSetResult ddresult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", inCollection, "Result_Set");
            string jsonRe = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, ddresult, "Result_Set");
            return new ContentResult() { Content = jsonRe };
        }
        #endregion
        #region 费用锁单清单显示

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 根据权限获取查询锁定
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string type, string userid, string usercode, string companyid)
        {
            // Returns a WHERE fragment that limits bills to what the user may see. "1=2" matches
            // no rows. An empty string adds no limit, because GetFeeDataList skips an empty
            // fragment.
            string rangeDAstr = "";
            // 当前用户的授权
            var sbrante = new StringBuilder();
            sbrante.Append("SELECT ");
            sbrante.Append(" VISIBLERANGE,OPERATERANGE ");
            sbrante.Append("  from VW_User_Authority ");

            // Only BS and FEE choose an authority row; any other type leaves the query without a
            // WHERE clause.
            if (type == "BS")
            {
                sbrante.Append("  where [NAME]='modBlockBSSTATUS' and USERID=@USERID and ISDELETE=0");
            }
            else if (type == "FEE")
            {
                sbrante.Append("  where [NAME]='modBlockFEESTATUS' and USERID=@USERID and ISDELETE=0");
            }

            // These defaults hold when no authority row is found, which sends the code to the
            // "1=2" branch and hides everything.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(sbrante.ToString());
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            //数据库封装
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching authority row counts.
                    break;
                }
                dr.Close();
            }

            if (VISIBLERANGE == "4")
            {
                rangeDAstr = "1=2";
            }
            else
            {
                if (VISIBLERANGE == "3")
                {
                    // Range 3 limits bills to those where the user's code appears as operator or
                    // salesperson.
                    rangeDAstr = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (VISIBLERANGE == "2")
                {
                    // Range 2 on the index page widens the filter to everyone in the user's
                    // department within the company. For any other tb value, range 2 falls back to
                    // the company filter.
                    if (tb == "index")
                    {
                        var rdsql = new EntityDA.RangeDA();
                        string departname = rdsql.GetDEPTNAME(userid);
                        var dept_emp = new StringBuilder();
                        dept_emp.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database db2 = DatabaseFactory.CreateDatabase();
                        DbCommand cmdDept = db2.GetSqlStringCommand(dept_emp.ToString());
                        db2.AddInParameter(cmdDept, "@COMPANYID", DbType.String, companyid ?? "");
                        db2.AddInParameter(cmdDept, "@DEPTNAME", DbType.String, departname ?? "");

                        using (IDataReader dr = db2.ExecuteReader(cmdDept))
                        {
                            rangeDAstr = "";
                            while (dr.Read())
                            {
                                if (rangeDAstr == "")
                                {
                                    // The first name opens the parenthesis and each later name is
                                    // appended with "or". With names A and B the result is
                                    // (B.OP='A' OR B.SALE='A' or B.OP='B' OR B.SALE='B').
                                    rangeDAstr = " (B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    rangeDAstr = rangeDAstr + " or B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                            }
                            // An empty department gives "1=2"; otherwise the parenthesis opened by
                            // the first name is closed here.
                            rangeDAstr = rangeDAstr == "" ? "1=2" : rangeDAstr + ")";
                            dr.Close();
                        }
                    }
                    else
                    {
                        rangeDAstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }
                }
                else if (VISIBLERANGE == "1")
                {
                    // Range 1 limits bills to the company. Any value other than 1 to 4 leaves the
                    // fragment empty, which means no limit.
                    rangeDAstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            return rangeDAstr;
        }
        /// <summary>
        /// 查询列表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid">登陆者id</param>
        /// <param name="username">登陆者名字</param>
        /// <returns></returns>
        public static List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill> GetFeeDataList(string strCondition, string userid, string username, string companyid)
        {
            // The fee-lock authority with the index table kind is used. The username is passed as
            // the user code, so it is what gets compared against B.OP and B.SALE.
            string rangstr = GetRangDAStr("index", "FEE", userid, username, companyid);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The range fragment is ANDed after the caller's condition without parentheses
                    // around the caller's text.
                    strCondition = strCondition + " and " + rangstr;
                }
                else
                {
                    strCondition = rangstr;
                }
            }

            StringBuilder sbr = new StringBuilder();
            sbr.Append("SELECT ");
            sbr.Append("BSNO,OPLB,OPLBNAME,ACCDATE,MBLNO,HBLNO,CUSTNO");
            sbr.Append(",CUSTOMERNAME");
            sbr.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            sbr.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            sbr.Append(",DOC,SALE,BSSTATUS,FEESTATUS");
            sbr.Append(" from v_op_bill b ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                sbr.Append(" where " + strCondition);
            }
            sbr.Append(" order by BsNo");
            // Rows are sorted by BsNo so the list order is stable between calls.
            return SetFeeData(sbr);
        }

        /// <summary>
        /// Reads every row of the given SQL into a new MsOpBill, in reader order.
        /// </summary>
        private static List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill> SetFeeData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill> list = new List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var am = new CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill();
                    am.BSNO = Convert.ToString(dr["BSNO"]);
                    // ETD is set only when not NULL, so a NULL leaves the model's default value.
                    // The string columns below turn NULL into an empty string through
                    // Convert.ToString.
                    if (dr["ETD"] != System.DBNull.Value)
                        am.ETD = Convert.ToString(dr["ETD"]);
                    am.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    am.OPLB = Convert.ToString(dr["OPLB"]);
                    am.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    am.MBLNO = Convert.ToString(dr["MBLNO"]);
                    am.HBLNO = Convert.ToString(dr["HBLNO"]);
                    am.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    am.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    am.VESSEL = Convert.ToString(dr["VESSEL"]);
                    am.VOYNO = Convert.ToString(dr["VOYNO"]);
                    am.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    am.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    am.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    am.OP = Convert.ToString(dr["OP"]);
                    am.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    am.DOC = Convert.ToString(dr["DOC"]);
                    am.SALE = Convert.ToString(dr["SALE"]);
                    // Convert.ToBoolean accepts bit or numeric values, and a NULL status makes it
                    // throw.
                    am.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    am.FEESTATUS = Convert.ToBoolean(dr["FEESTATUS"]);
                    list.Add(am);
                }
                dr.Close();
            }
            return list;
        }

        #endregion
        #region 月份锁定

        /// <summary>
        /// 获取月份数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetMonthsData()
        {
            // The company comes from the session; a missing value becomes an empty string and
            // matches no period rows.
            MonthDataSet mf = GetMonthList(Convert.ToString(Session["COMPANYID"]));
            string jsonStr = JsonConvert.Serialize(new { success = true, msg = "查询成功", MonthNewData = mf });
            return new ContentResult() { Content = jsonStr };
        }

        /// <summary>
        /// 获取下一个待结账月份
        /// </summary>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static MonthDataSet GetMonthList(string companyid)
        {
            // PERIOD is text in yyyy-MM form, so a descending text sort puts the latest month
            // first, provided months are zero-padded.
            StringBuilder sbr = new StringBuilder();
            sbr.Append("SELECT TOP 1 PERIOD,PYEAR,PMONTH,CLOSED from sys_Period");
            sbr.Append(" Where COMPANYID=@COMPANYID");
            sbr.Append(" ORDER BY PERIOD DESC ");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdPeriod = db.GetSqlStringCommand(sbr.ToString());
            db.AddInParameter(cmdPeriod, "@COMPANYID", DbType.String, companyid ?? "");
            List<MonthDataSet> list = new List<MonthDataSet>();
            using (IDataReader dr = db.ExecuteReader(cmdPeriod))
            {
                while (dr.Read())
                {
                    MonthDataSet mds = new MonthDataSet();
                    string monthstr = Convert.ToString(dr["PERIOD"]);
                    // A PERIOD that is not exactly yyyy-MM makes ParseExact throw, and the error
                    // is not caught here.
                    DateTime td = DateTime.ParseExact(monthstr + "-01", "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
                    // One month is added, so month 12 of a year becomes month 01 of the next year,
                    // and the caller gets the next month to close.
                    td = td.AddMonths(1);
                    mds.MONTHNAME = td.ToString("yyyy-MM");
                    list.Add(mds);
                }
                dr.Close();
            }
            if (list.Count > 0)
                return list[0];
            else
                return new MonthDataSet() { MONTHNAME = "2014-01" };

        }

        /// <summary>
        /// 保存月结账
        /// </summary>
        /// <param name="monthdate">月份</param>
        /// <returns></returns>
        public static DBResult MonthClose(string monthdate, string companyid)
        {
            // Closes one month for a company by replacing its sys_Period row. It returns a result
            // whose Success flag tells the caller whether the transaction committed.
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand comm = db.GetSqlStringCommand(@"insert into sys_Period (PERIOD,PYEAR,PMONTH,CLOSED,COMPANYID) 
                                   values (@PERIOD,@PYEAR,@PMONTH,@CLOSED,@COMPANYID) ");

                    // Deleting before inserting in the same transaction means closing the same
                    // month twice leaves a single row.
                    DbCommand dbdeleteMonth = db.GetSqlStringCommand("delete from sys_Period where period=@period and companyid=@companyid");
                    dbdeleteMonth.Parameters.Clear();

                    db.AddInParameter(dbdeleteMonth, "@period", DbType.String, monthdate);
                    db.AddInParameter(dbdeleteMonth, "@companyid", DbType.String, companyid);
                    // Passing tran runs the command on the transaction's connection, so the delete
                    // and the insert commit or roll back together.
                    db.ExecuteNonQuery(dbdeleteMonth, tran);

                    // Splitting text with no dash gives one part, so PYEAR gets the whole text and
                    // PMONTH gets an empty string; an empty string splits to [""], so index 0
                    // always exists.
                    string[] monthparts = (monthdate ?? "").Split('-');
                    comm.Parameters.Clear();
                    db.AddInParameter(comm, "@PERIOD", DbType.String, monthdate);
                    db.AddInParameter(comm, "@PYEAR", DbType.String, monthparts[0]);
                    db.AddInParameter(comm, "@PMONTH", DbType.String, monthparts.Length > 1 ? monthparts[1] : "");
                    db.AddInParameter(comm, "@CLOSED", DbType.String, "T");
                    db.AddInParameter(comm, "@COMPANYID", DbType.String, companyid);
                    db.ExecuteNonQuery(comm, tran);



                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    tran.Commit();
                }
                catch (Exception)
                {
                    // Any failure in either statement undoes both, and the early return skips the
                    // success message below.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
            // These lines run only after a commit; they replace the message set inside the try
            // block.
            result.Success = true;
            result.Message = "保存成功";
            return result;
        }
        #endregion
        #endregion
    }
}
