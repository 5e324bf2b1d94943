/*
 * Builds and runs profit and settlement-aging statistics over bills in v_op_bill, grouped by
 * customer, salesperson or operator, or as one grand-total row. Each list action first merges the
 * client's filter with a row-range filter from GetRangDAStr. It then assembles one T-SQL batch in
 * three steps: temp table #bill gets profit totals from v_op_gain_sum, temp table #fee gets fee
 * amounts bucketed by days from bill date to settlement, and a final select joins the two into
 * percentage columns. In print mode the action returns that SQL text inside a JsonResponse.
 * Otherwise it runs the SQL through the sMsExesqlQry procedure, and RptHelper turns the Result_Set
 * table into JSON. GetRangDAStr reads the user's range setting from VW_User_Authority and returns
 * a WHERE fragment, passing every spliced value through SqlText.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;

using CalbeRo.MvcShipping.Helper;
using WebSqlHelper;
using System.Collections.Generic;

using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Controller with no instance state. Each action reads the user id, show name and company id
    /// from Session and builds its SQL from scratch on every request.
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptZjTotalController : Controller
    {
        /// <summary>
        /// Returns the default view and passes no model.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 利润统计客户表格数据
        /// </summary>
        /// <param name="start">起始</param>
        /// <param name="limit">截止</param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <param name="printstr">是否打印</param>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr)
        {
            // The client filter goes through SqlCondition.Checked before the range filter is
            // appended, so only the client's text is checked.
            condition = SqlCondition.Checked(condition);
            // GetRangDAStr returns one of three things: "" (no restriction), "1=2" (no rows), or a
            // predicate on B.OP, B.SALE or B.Corpid. The Session values go through
            // Convert.ToString, so a missing key becomes an empty string rather than null.
            string ss = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                   Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The client condition is wrapped in parentheses so an OR inside it cannot
                    // bypass the range filter. For example, "A or B" with range R becomes "(A or
                    // B) and R", not "A or B and R", which SQL would read as "A or (B and R)".
                    condition = "(" + condition + ") and " + ss;
                }
                else
                {
                    condition = ss;
                }
            }
            if (string.IsNullOrEmpty(condition))
            {
                // With neither a client filter nor a range filter, the condition falls back to "
                // 1=1 ". It is spliced after WHERE and after "and" in the statements below, so it
                // must never be empty.
                condition = " 1=1 ";

            }
            //查询语句
            StringBuilder sb = new StringBuilder();

            // @all_pay holds the total TTLCR of every bill matching the condition, across all
            // customers. It is the denominator of TTLCRATS, so each row shows its share of the
            // whole: 300 of 1200 gives "25.00%". isnull makes it 0 when nothing matches, and the
            // CASE below then yields '无法计算' instead of dividing by zero.
            sb.Append(" DECLARE @all_pay numeric  select @all_pay=isnull((select sum(v_op_gain_sum.TTLCR) from v_op_gain_sum ");
            // The condition is spliced into three WHERE clauses, each with v_op_bill aliased as B,
            // so it must be valid SQL in all of them.
            sb.Append(" where v_op_gain_sum.BSNO in (select B.BSNO from v_op_bill B where " + condition + " )),0) ");


            // First statement: #bill gets one row per customer. Each row holds profit (TTLDR minus
            // TTLCR), profit as a percent of TTLCR, total TTLCR, that total's share of @all_pay,
            // and TTLDR. Percentages use ltrim(str(x,10,2)) plus '%'. For example, profit 250 on
            // TTLCR 1000 gives 25; str pads it to width 10 with two decimals, ltrim strips the
            // padding, and the result is "25.00%".
            sb.Append("SELECT  B.CUSTOMERNAME,sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR) as TTLPROFIT,(case when isnull(sum(v_op_gain_sum.TTLCR),0)=0 then '无法计算' else");
            sb.Append(" ltrim(str(sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR)/sum(v_op_gain_sum.TTLCR)*100,10,2))+'%' end) as TTLPROFITATS,");
            sb.Append(" sum(v_op_gain_sum.TTLCR) as TTLCR,(case when @all_pay=0 then '无法计算' else (ltrim(str(sum(v_op_gain_sum.TTLCR)/@all_pay*100,10,2))+'%') end) as TTLCRATS,");
            sb.Append(" isnull(sum(v_op_gain_sum.TTLDR),0) as TTLDR ");
            // SELECT INTO creates #bill in the current session and the final select reads it back.
            // All statements must therefore reach the server as one batch, which the single @sSQL
            // parameter achieves.
            sb.Append(" INTO  #bill ");
            sb.Append("FROM v_op_gain_sum inner join v_op_bill B on v_op_gain_sum.BSNO = B.BSNO where " + condition);
            sb.Append(" group by B.CUSTOMERNAME ");


            // Second statement: #fee gets one row per customer. It sums each fee's ORIGAMOUNT
            // times its ch_fee EXCHANGERATE into buckets by whole days from B.OPDATE to the
            // settlement's SETTLETIME. FEETYPE 1 feeds the DR columns and FEETYPE 2 the CR
            // columns; any other FEETYPE adds 0.
            sb.Append("SELECT  B.CUSTOMERNAME,");

            // Bucket edges: MONTH1 is up to 30 days, MONTH2 is 31 to 60, MONTH3 is 61 to 90, and
            // OTMONTH is above 90. A fee settled 45 days after the bill date lands in MONTH2. A
            // negative difference also lands in MONTH1. A NULL SETTLETIME makes every comparison
            // unknown, so the fee adds 0 to every bucket.
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2CR, ");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHDR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHCR ");
            sb.Append(" INTO  #fee  ");
            // Because of the inner joins, a fee counts only if it has both a ch_fee_settlement row
            // with the same BILLNO and a ch_fee row whose GID equals its FEEID. Only CATEGORY 1,
            // 2, 3, 8 and 9 are included. A fee that joins to several settlement rows is summed
            // once per row.
            sb.Append("FROM  ch_fee_do inner JOIN v_op_bill B on ch_fee_do.BSNO=B.BSNO inner JOIN ");
            sb.Append(" ch_fee_settlement ON ch_fee_do.BILLNO = ch_fee_settlement.BILLNO inner JOIN ch_fee ON ch_fee_do.FEEID = ch_fee.GID where ch_fee_do.CATEGORY in (1,2,3,8,9) and " + condition);
            sb.Append(" group by B.CUSTOMERNAME ");


            // Final statement: keeps every #bill row and left-joins #fee on customer name. A
            // customer with no settled fees still appears, with 0 in each bucket through isnull.
            // Each DR bucket is shown as a percent of that customer's TTLDR: MONTH1DR 400 of TTLDR
            // 1600 gives "25.00%".
            sb.Append("select #bill.CUSTOMERNAME,#bill.TTLPROFIT,#bill.TTLPROFITATS,#bill.TTLCR,#bill.TTLCRATS,");
            // When TTLDR is 0, this first bucket column yields an empty string, while the later DR
            // columns yield '无法计算'. In either case no division runs.
            sb.Append("(case when #bill.TTLDR=0 then '' else ltrim(str((isnull(#fee.MONTH1DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH1ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH2ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH3ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0))/#bill.TTLDR*100,10,2))+'%' end) as OTMONTHATS , ");
            // TTLDRATS adds all four DR buckets against TTLDR. For example, buckets 400, 200, 0
            // and 100 against 1600 give 700/1600, shown as "43.75%".
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0)+isnull(#fee.MONTH1DR,0)+isnull(#fee.MONTH2DR,0)+isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as TTLDRATS, ");

            // The CR bucket columns follow the same rules, with #bill.TTLCR as the denominator;
            // again the first one yields an empty string on zero.
            sb.Append("(case when #bill.TTLCR=0 then '' else ltrim(str((isnull(#fee.MONTH1CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH1CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH2CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH3CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0))/#bill.TTLCR*100,10,2))+'%' end) as OTMONTHCRATS , ");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0)+isnull(#fee.MONTH1CR,0)+isnull(#fee.MONTH2CR,0)+isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as TTLCRATS, ");

            sb.Append(" #bill.TTLDR  ");

            sb.Append("from #bill left join #fee on #bill.CUSTOMERNAME=#fee.CUSTOMERNAME ");
            // printstr must be exactly "true". In that case the SQL is not run here: it is
            // returned as text in the Data field of a JsonResponse with Success true, ordered by
            // customer name, and sort, start and limit are ignored.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                sb.Append(" order by #bill.CUSTOMERNAME ");
                var jsonResponse = new JsonResponse { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };


            }
            else
            {
                //生成排序的sql
                string ssort = DatasetSort.Getsortstring(sort);

                // DatasetSort.Getsortstring turns the grid's sort argument into an ORDER BY list.
                // An empty result falls back to customer name, so the row order is always defined.
                if (!string.IsNullOrEmpty(ssort))
                {
                    sb.Append(" order by " + ssort);
                }
                else
                {
                    sb.Append(" order by #bill.CUSTOMERNAME ");

                }

                var dbPar = new List<CustomDbParamter>();

                // The whole batch goes to the sMsExesqlQry procedure as the single string
                // parameter @sSQL. Its rows come back in a DataSet table named "Result_Set", and
                // that same name must be passed to RptHelper below.
                var arg1 = new CustomDbParamter { ParameterName = "@sSQL", DbType = DbType.String, Direction = ParameterDirection.Input, Value = sb.ToString() };
                dbPar.Add(arg1);
                var retResults1 = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbPar, "Result_Set");

                // start and limit are handed on to RptHelper.GetRptJsonResult together with the
                // result table. The JSON string is returned as raw content.
                string strJson = RptHelper.GetRptJsonResult(start, limit, retResults1, "Result_Set", true, null, "");

                return new ContentResult { Content = strJson };
            }

        }
        /// <summary>
        /// 利润统计业务表格数据
        /// </summary>
        /// <param name="start">起始</param>
        /// <param name="limit">截止</param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <param name="printstr">是否打印</param>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr)
        {
            // Same flow as CustListData, but the grouping key is B.SALE instead of B.CUSTOMERNAME;
            // the filter merge and the " 1=1 " fallback behave identically.
            condition = SqlCondition.Checked(condition);
            string ss = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                  Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + ss;
                }
                else
                {
                    condition = ss;
                }
            }
            if (string.IsNullOrEmpty(condition))
            {
                condition = " 1=1 ";

            }
            //查询语句
            StringBuilder sb = new StringBuilder();

            // @all_pay is the TTLCR total over all matching bills regardless of SALE, so the
            // TTLCRATS values of all rows add up to about 100%.
            sb.Append(" DECLARE @all_pay numeric  select @all_pay=isnull((select sum(v_op_gain_sum.TTLCR) from v_op_gain_sum ");
            sb.Append(" where v_op_gain_sum.BSNO in (select B.BSNO from v_op_bill B where " + condition + " )),0) ");


            // #bill is grouped by B.SALE. All bills with a NULL SALE form one group.
            sb.Append("SELECT  B.SALE,sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR) as TTLPROFIT,(case when isnull(sum(v_op_gain_sum.TTLCR),0)=0 then '无法计算' else");
            sb.Append(" ltrim(str(sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR)/sum(v_op_gain_sum.TTLCR)*100,10,2))+'%' end) as TTLPROFITATS,");
            sb.Append(" sum(v_op_gain_sum.TTLCR) as TTLCR,(case when @all_pay=0 then '无法计算' else (ltrim(str(sum(v_op_gain_sum.TTLCR)/@all_pay*100,10,2))+'%') end) as TTLCRATS,");
            sb.Append(" isnull(sum(v_op_gain_sum.TTLDR),0) as TTLDR ");
            sb.Append(" INTO  #bill ");
            sb.Append("FROM v_op_gain_sum inner join v_op_bill B on v_op_gain_sum.BSNO = B.BSNO where " + condition);
            sb.Append(" group by B.SALE ");


            // #fee must be grouped by the same key as #bill, because the final select joins the
            // two tables on it.
            sb.Append("SELECT  B.SALE,");

            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2CR, ");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHDR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHCR ");
            sb.Append(" INTO  #fee  ");
            sb.Append("FROM  ch_fee_do inner JOIN v_op_bill B on ch_fee_do.BSNO=B.BSNO inner JOIN ");
            // The category list and the day buckets match those of the customer report, so the two
            // reports agree on which fees count.
            sb.Append(" ch_fee_settlement ON ch_fee_do.BILLNO = ch_fee_settlement.BILLNO inner JOIN ch_fee ON ch_fee_do.FEEID = ch_fee.GID where ch_fee_do.CATEGORY in (1,2,3,8,9) and " + condition);
            sb.Append(" group by B.SALE ");


            // The percentage columns are computed exactly as in the customer report, only per
            // salesperson.
            sb.Append("select #bill.SALE,#bill.TTLPROFIT,#bill.TTLPROFITATS,#bill.TTLCR,#bill.TTLCRATS,");
            sb.Append("(case when #bill.TTLDR=0 then '' else ltrim(str((isnull(#fee.MONTH1DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH1ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH2ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH3ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0))/#bill.TTLDR*100,10,2))+'%' end) as OTMONTHATS , ");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0)+isnull(#fee.MONTH1DR,0)+isnull(#fee.MONTH2DR,0)+isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as TTLDRATS, ");

            sb.Append("(case when #bill.TTLCR=0 then '' else ltrim(str((isnull(#fee.MONTH1CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH1CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH2CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH3CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0))/#bill.TTLCR*100,10,2))+'%' end) as OTMONTHCRATS , ");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0)+isnull(#fee.MONTH1CR,0)+isnull(#fee.MONTH2CR,0)+isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as TTLCRATS, ");

            sb.Append(" #bill.TTLDR  ");
            // The join compares SALE with =, so a NULL-SALE group in #bill never matches its #fee
            // row and shows 0 in every bucket.
            sb.Append("from #bill left join #fee on #bill.SALE=#fee.SALE ");
            // The print branch returns the SQL unrun, ordered by SALE.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                sb.Append(" order by #bill.SALE ");
                var jsonResponse = new JsonResponse { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };


            }
            else
            {
                //生成排序的sql
                string ssort = DatasetSort.Getsortstring(sort);

                // An empty sort string falls back to ordering by SALE.
                if (!string.IsNullOrEmpty(ssort))
                {
                    sb.Append(" order by " + ssort);
                }
                else
                {
                    sb.Append(" order by #bill.SALE ");

                }

                var dbPar = new List<CustomDbParamter>();

                var arg1 = new CustomDbParamter { ParameterName = "@sSQL", DbType = DbType.String, Direction = ParameterDirection.Input, Value = sb.ToString() };
                dbPar.Add(arg1);
                // Runs the batch through sMsExesqlQry in the same way as the customer report.
                var retResults1 = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbPar, "Result_Set");

                string strJson = RptHelper.GetRptJsonResult(start, limit, retResults1, "Result_Set", true, null, "");

                return new ContentResult { Content = strJson };
            }

        }
        /// <summary>
        /// 利润统计操作员表格数据
        /// </summary>
        /// <param name="start">起始</param>
        /// <param name="limit">截止</param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <param name="printstr">是否打印</param>
        public ContentResult OpListData(int start, int limit, string condition, string sort, string printstr)
        {
            // Same flow again, with the operator column B.OP as the grouping key.
            condition = SqlCondition.Checked(condition);
            string ss = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                  Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + ss;
                }
                else
                {
                    condition = ss;
                }
            }
            if (string.IsNullOrEmpty(condition))
            {
                condition = " 1=1 ";

            }
            //查询语句
            StringBuilder sb = new StringBuilder();

            // @all_pay spans every matching bill regardless of OP, so each operator's TTLCRATS is
            // a share of that overall total.
            sb.Append(" DECLARE @all_pay numeric  select @all_pay=isnull((select sum(v_op_gain_sum.TTLCR) from v_op_gain_sum ");
            sb.Append(" where v_op_gain_sum.BSNO in (select B.BSNO from v_op_bill B where " + condition + " )),0) ");


            // #bill holds one row per B.OP value, with the same profit and percentage columns as
            // the other grouped reports.
            sb.Append("SELECT  B.OP,sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR) as TTLPROFIT,(case when isnull(sum(v_op_gain_sum.TTLCR),0)=0 then '无法计算' else");
            sb.Append(" ltrim(str(sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR)/sum(v_op_gain_sum.TTLCR)*100,10,2))+'%' end) as TTLPROFITATS,");
            sb.Append("sum(v_op_gain_sum.TTLCR) as TTLCR,(case when @all_pay=0 then '无法计算' else (ltrim(str(sum(v_op_gain_sum.TTLCR)/@all_pay*100,10,2))+'%') end) as TTLCRATS,");
            sb.Append(" isnull(sum(v_op_gain_sum.TTLDR),0) as TTLDR ");
            sb.Append(" INTO  #bill ");
            sb.Append("FROM v_op_gain_sum inner join v_op_bill B on v_op_gain_sum.BSNO = B.BSNO where " + condition);
            sb.Append(" group by B.OP ");

            // #fee uses the same buckets, FEETYPE split and categories 1, 2, 3, 8 and 9, grouped
            // by B.OP to line up with #bill.
            sb.Append("SELECT  B.OP,");

            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2CR, ");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHDR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHCR ");
            sb.Append(" INTO  #fee  ");
            sb.Append("FROM  ch_fee_do inner JOIN v_op_bill B on ch_fee_do.BSNO=B.BSNO inner JOIN ");
            sb.Append(" ch_fee_settlement ON ch_fee_do.BILLNO = ch_fee_settlement.BILLNO inner JOIN ch_fee ON ch_fee_do.FEEID = ch_fee.GID where ch_fee_do.CATEGORY in (1,2,3,8,9) and " + condition);
            sb.Append(" group by B.OP ");


            sb.Append("select #bill.OP,#bill.TTLPROFIT,#bill.TTLPROFITATS,#bill.TTLCR,#bill.TTLCRATS,");
            sb.Append("(case when #bill.TTLDR=0 then '' else ltrim(str((isnull(#fee.MONTH1DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH1ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH2ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH3ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0))/#bill.TTLDR*100,10,2))+'%' end) as OTMONTHATS , ");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0)+isnull(#fee.MONTH1DR,0)+isnull(#fee.MONTH2DR,0)+isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as TTLDRATS, ");

            sb.Append("(case when #bill.TTLCR=0 then '' else ltrim(str((isnull(#fee.MONTH1CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH1CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH2CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH3CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0))/#bill.TTLCR*100,10,2))+'%' end) as OTMONTHCRATS , ");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0)+isnull(#fee.MONTH1CR,0)+isnull(#fee.MONTH2CR,0)+isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as TTLCRATS, ");

            sb.Append(" #bill.TTLDR  ");
            // The left join on OP keeps operators that have no settled fees in the output.
            sb.Append("from #bill left join #fee on #bill.OP=#fee.OP ");
            // The print branch returns the SQL unrun, ordered by OP.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                sb.Append(" order by #bill.OP ");
                var jsonResponse = new JsonResponse { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };


            }
            else
            {
                //生成排序的sql
                string ssort = DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(ssort))
                {
                    sb.Append(" order by " + ssort);
                }
                else
                {
                    // Default ordering is by OP when no sort string is produced.
                    sb.Append(" order by #bill.OP ");

                }

                var dbPar = new List<CustomDbParamter>();

                var arg1 = new CustomDbParamter { ParameterName = "@sSQL", DbType = DbType.String, Direction = ParameterDirection.Input, Value = sb.ToString() };
                dbPar.Add(arg1);
                // Same execution path and result table name as the other actions.
                var retResults1 = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbPar, "Result_Set");

                string strJson = RptHelper.GetRptJsonResult(start, limit, retResults1, "Result_Set", true, null, "");

                return new ContentResult { Content = strJson };
            }

        }
        /// <summary>
        /// 利润统计合计表格数据
        /// </summary>
        /// <param name="start">起始</param>
        /// <param name="limit">截止</param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <param name="printstr">是否打印</param>
        public ContentResult SumListData(int start, int limit, string condition, string sort, string printstr)
        {
            // Same filter handling as the grouped reports. None of these statements has a GROUP
            // BY, so the output is a single totals row.
            condition = SqlCondition.Checked(condition);
            string ss = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                  Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(ss))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + ss;
                }
                else
                {
                    condition = ss;
                }
            }
            if (string.IsNullOrEmpty(condition))
            {
                condition = " 1=1 ";

            }
            //查询语句
            StringBuilder sb = new StringBuilder();

            // @all_pay is the TTLCR total over the same filtered bills, used as the denominator of
            // TTLCRATS.
            sb.Append(" DECLARE @all_pay numeric  select @all_pay=isnull((select sum(v_op_gain_sum.TTLCR) from v_op_gain_sum ");
            sb.Append(" where v_op_gain_sum.BSNO in (select B.BSNO from v_op_bill B where " + condition + " )),0) ");

            // An aggregate without GROUP BY always returns exactly one row, even when no bill
            // matches. In that case the sums are NULL and only TTLDR becomes 0 through isnull.
            sb.Append("SELECT  sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR) as TTLPROFIT,(case when isnull(sum(v_op_gain_sum.TTLCR),0)=0 then '无法计算' else");
            sb.Append(" ltrim(str(sum(v_op_gain_sum.TTLDR-v_op_gain_sum.TTLCR)/sum(v_op_gain_sum.TTLCR)*100,10,2))+'%' end) as TTLPROFITATS,");
            sb.Append(" sum(v_op_gain_sum.TTLCR) as TTLCR,(case when @all_pay=0 then '无法计算' else (ltrim(str(sum(v_op_gain_sum.TTLCR)/@all_pay*100,10,2))+'%') end) as TTLCRATS,");
            sb.Append(" isnull(sum(v_op_gain_sum.TTLDR),0) as TTLDR ");
            sb.Append(" INTO  #bill ");
            sb.Append("FROM v_op_gain_sum inner join v_op_bill B on v_op_gain_sum.BSNO = B.BSNO where " + condition);



            // #fee likewise gets a single row of bucket totals across all matching fees.
            sb.Append("SELECT  ");

            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<= 30 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH1CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 30 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=60 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH2CR, ");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3DR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE, ch_fee_settlement.SETTLETIME)> 60 and DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)<=90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS MONTH3CR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=1 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHDR,");
            sb.Append("SUM(CASE WHEN ch_fee_do.FEETYPE=2 then (CASE WHEN DATEDIFF([day], B.OPDATE,ch_fee_settlement.SETTLETIME)> 90 THEN ch_fee_do.ORIGAMOUNT * ch_fee.EXCHANGERATE ELSE 0 END) else 0 end) AS OTMONTHCR ");
            sb.Append(" INTO  #fee  ");
            sb.Append("FROM  ch_fee_do inner JOIN v_op_bill B on ch_fee_do.BSNO=B.BSNO inner JOIN ");
            // In this totals query the category filter is 1, 2, 8 and 9.
            sb.Append(" ch_fee_settlement ON ch_fee_do.BILLNO = ch_fee_settlement.BILLNO inner JOIN ch_fee ON ch_fee_do.FEEID = ch_fee.GID where ch_fee_do.CATEGORY in (1,2,8,9) and " + condition);

            // The bucket percentages follow the same CASE rules as the grouped reports, measured
            // against the overall TTLDR and TTLCR.
            sb.Append("select #bill.TTLPROFIT,#bill.TTLPROFITATS,#bill.TTLCR,#bill.TTLCRATS,");
            sb.Append("(case when #bill.TTLDR=0 then '' else ltrim(str((isnull(#fee.MONTH1DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH1ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH2ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as MONTH3ATS,");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0))/#bill.TTLDR*100,10,2))+'%' end) as OTMONTHATS , ");
            sb.Append("(case when #bill.TTLDR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHDR,0)+isnull(#fee.MONTH1DR,0)+isnull(#fee.MONTH2DR,0)+isnull(#fee.MONTH3DR,0))/#bill.TTLDR*100,10,2))+'%' end) as TTLDRATS, ");

            sb.Append("(case when #bill.TTLCR=0 then '' else ltrim(str((isnull(#fee.MONTH1CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH1CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH2CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH2CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as MONTH3CRATS,");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0))/#bill.TTLCR*100,10,2))+'%' end) as OTMONTHCRATS , ");
            sb.Append("(case when #bill.TTLCR=0 then '无法计算' else ltrim(str((isnull(#fee.OTMONTHCR,0)+isnull(#fee.MONTH1CR,0)+isnull(#fee.MONTH2CR,0)+isnull(#fee.MONTH3CR,0))/#bill.TTLCR*100,10,2))+'%' end) as TTLCRATS, ");

            sb.Append(" #bill.TTLDR  ");
            // A CROSS JOIN of two single-row tables yields exactly one row, so no join key is
            // needed.
            sb.Append("from #bill CROSS JOIN #fee ");
            // The print branch returns the SQL with no ORDER BY. The sort argument is not used in
            // either branch.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {

                var jsonResponse = new JsonResponse { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };


            }
            else
            {


                // Runs the batch through sMsExesqlQry; start and limit are still passed on to
                // RptHelper for the one-row result.
                var dbPar = new List<CustomDbParamter>();

                var arg1 = new CustomDbParamter { ParameterName = "@sSQL", DbType = DbType.String, Direction = ParameterDirection.Input, Value = sb.ToString() };
                dbPar.Add(arg1);
                var retResults1 = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbPar, "Result_Set");

                string strJson = RptHelper.GetRptJsonResult(start, limit, retResults1, "Result_Set", true, null, "");

                return new ContentResult { Content = strJson };
            }

        }
         /// <summary>
        /// 获得权限
        /// </summary>
        public static string GetRangDAStr(string tb, string userid,string usercode, string companyid)
        {
            // strvr starts empty, meaning no restriction, and is replaced only when the range
            // setting asks for one.
            string strvr = "";
            //创建查询语句
            var sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSql.Append("  from VW_User_Authority ");
            // Looks up the range row named 'modZjTotalreportRange' for this user, skipping deleted
            // rows; userid is quoted through SqlText.
            sbSql.Append("  where [NAME]='modZjTotalreportRange' and USERID='" + SqlText(userid) + "' and ISDELETE=0");
            // Both values default to "4", so a user without a matching row is treated as having no
            // access.
            string strControl = "4";
            string strOpera = "4";
            Microsoft.Practices.EnterpriseLibrary.Data.Database sdb = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();

            using (IDataReader myreader = sdb.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                // Only the first row is read, because break leaves the loop after it. If several
                // rows match, the database's row order decides which one is used. A DBNull column
                // converts to "".
                while (myreader.Read())
                {
                    strControl = Convert.ToString(myreader["VISIBLERANGE"]);
                    strOpera = Convert.ToString(myreader["OPERATERANGE"]);
                    break;
                }
                myreader.Close();
            }
            // "4" yields "1=2", a predicate false for every row, so the report comes back empty
            // instead of failing.
            if (strControl == "4")//不能使用本功能
            {
                strvr = "1=2";
            }
            else
            {
                if (strControl == "3")//只能看见自己的
                {
                    // "3" keeps bills where the user's show name is either the operator or the
                    // salesperson. Every caller here passes Session SHOWNAME as usercode.
                    strvr = " (B.OP='" + SqlText(usercode) + "' OR B.SALE='" + SqlText(usercode) + "')";
                }
                else if (strControl == "2")//本部门
                {
                    // All four actions in this controller pass "index", so they always take this
                    // department branch.
                    if (tb == "index")
                    {
                        RangeDA rp = new RangeDA();
                        // RangeDA.GetDEPTNAME returns the user's department name. The query then
                        // lists the show names of users who belong both to the given company and
                        // to that department.
                        string strdeptname = rp.GetDEPTNAME(userid);
                        StringBuilder sb = new StringBuilder();
                        sb.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlText(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlText(strdeptname) + "')");
                        Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                        using (IDataReader myreader = db.ExecuteReader(CommandType.Text, sb.ToString()))
                        {
                            strvr = "";
                            while (myreader.Read())
                            {
                                if (strvr == "")
                                {
                                    // Builds one OR chain. For users X and Y the result is "
                                    // (B.OP='X' OR B.SALE='X' or B.OP='Y' OR B.SALE='Y')". The
                                    // opening parenthesis comes with the first name and is closed
                                    // after the loop, so the chain combines correctly with the
                                    // caller's AND.
                                    strvr = " (B.OP='" + SqlText(Convert.ToString(myreader["SHOWNAME"])) + "' OR B.SALE='" + SqlText(Convert.ToString(myreader["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    strvr = strvr + " or B.OP='" + SqlText(Convert.ToString(myreader["SHOWNAME"])) + "' OR B.SALE='" +
                                            SqlText(Convert.ToString(myreader["SHOWNAME"])) + "'";
                                }

                            }

                            // If the department has no members the result is "1=2"; otherwise the
                            // closing parenthesis is added.
                            strvr = strvr == "" ? "1=2" : strvr + ")";

                            myreader.Close();
                        }
                    }
                    else
                    {
                        // For any tb other than "index", the department range narrows to the
                        // company instead.
                        strvr = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
                    }

                }
                else if (strControl == "1")
                {
                    // "1" compares the upper-cased B.Corpid with companyid exactly as passed in.
                    strvr = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
                }
                else//代表全部
                {
                    //==空默认为全部

                }
            }
            // An empty return means no range filter. Any VISIBLERANGE other than "1" to "4",
            // including an empty or DBNull value, reaches here unchanged. Callers then use the
            // client condition alone, or " 1=1 ".
            return strvr;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal: a'b becomes
        /// a''b. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
