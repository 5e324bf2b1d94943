/*
 * Serves a customer debit/credit balance report from the table ch_custbalance. Both actions build
 * a grouped SUM query as text, screen the caller's filter with IsSafeCondition, and pass the
 * finished statement as the single @sSQL input to the stored procedure sMsExesqlQry. The returned
 * data set, named Result_Set, is paged by start and limit through RptHelper.GetRptJsonResult and
 * sent back as JSON content. CustListData breaks totals down by year, month, a caller-chosen
 * column and currency, and can return the SQL itself for printing. SumListData gives one total row
 * per currency.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.Areas.RptMng.Comm;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptCustDrCrController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 客户应收账龄查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <param name="groupfield"></param>
        /// <param name="printstr">打印语句字符串</param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string groupfield, string sort, string printstr)
        {
            //分组字段只允许为列名
            if (string.IsNullOrEmpty(groupfield) || !Regex.IsMatch(groupfield, @"^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                // groupfield is pasted unquoted into the SELECT, GROUP BY and ORDER BY clauses, so
                // only a plain identifier gets past the check above: a letter or underscore, then
                // letters, digits or underscores. For example, "CUSTNAME" passes, while "F.CUST"
                // or an empty value yields this failure response.
                JsonResponse err = new JsonResponse { Success = false, Message = "分组字段无效" };
                return new ContentResult
                {
                    Content =
                        Helper.JsonConvert.Serialize(err)
                };
            }
            //拼sql语句
            StringBuilder sSql = new StringBuilder();
            // The chosen column is always aliased CUSTNAME, so the result carries the grouped
            // value under one fixed column name whichever column was picked.
            sSql.Append("SELECT YEAR ACCYEAR,MONTH ACCMONTH,F." + groupfield + " AS CUSTNAME,CURRENCY ");
            // Each line sums four columns in the same UPMONTH…BAL, MONTH…, MONTH…STL, MONTH…BAL
            // pattern, for the DR, TTLDR, CR and TTLCR families. The aliases repeat the source
            // column names.
            sSql.Append(",SUM(UPMONTHDRBAL) UPMONTHDRBAL,SUM(MONTHDR) MONTHDR,SUM(MONTHDRSTL) MONTHDRSTL,SUM(MONTHDRBAL) MONTHDRBAL");
            sSql.Append(",SUM(UPMONTHTTLDRBAL) UPMONTHTTLDRBAL,SUM(MONTHTTLDR) MONTHTTLDR,SUM(MONTHTTLDRSTL) MONTHTTLDRSTL,SUM(MONTHTTLDRBAL) MONTHTTLDRBAL");
            sSql.Append(",SUM(UPMONTHCRBAL) UPMONTHCRBAL,SUM(MONTHCR) MONTHCR,SUM(MONTHCRSTL) MONTHCRSTL,SUM(MONTHCRBAL) MONTHCRBAL");
            sSql.Append(",SUM(UPMONTHTTLCRBAL) UPMONTHTTLCRBAL,SUM(MONTHTTLCR) MONTHTTLCR,SUM(MONTHTTLCRSTL) MONTHTTLCRSTL,SUM(MONTHTTLCRBAL) MONTHTTLCRBAL");
            sSql.Append(" FROM ch_custbalance F ");
            if (!string.IsNullOrEmpty(condition))
            {
                // An empty condition skips the WHERE clause entirely. A non-empty one is screened
                // first, and if it is rejected the request fails and no query runs.
                if (!IsSafeCondition(condition))
                {
                    JsonResponse err = new JsonResponse { Success = false, Message = "查询条件无效" };
                    return new ContentResult
                    {
                        Content =
                            Helper.JsonConvert.Serialize(err)
                    };
                }
                // The condition is inserted verbatim, so its column names must exist on
                // ch_custbalance and may use the F alias.
                sSql.Append(" Where " + condition);
            }
            // GROUP BY must list every non-aggregated SELECT column, so groupfield appears here
            // with the same F. prefix as in the SELECT.
            sSql.Append(" Group by YEAR,MONTH,F." + groupfield + ",CURRENCY");
            //排序条件
            string sortstr = DatasetSort.Getsortstring(sort);
            // When DatasetSort yields no sort text, rows fall back to ordering by the grouping
            // column.
            if (!string.IsNullOrEmpty(sortstr))
            {
                sSql.Append(" order by " + sortstr);
            }
            else
            {
                sSql.Append(" order by F." + groupfield);
            }
            //和打印统一
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse msg = new JsonResponse { Success = true, Message = "完成", Data = sSql.ToString() };
                return new ContentResult
                {
                    Content =
                        Helper.JsonConvert.Serialize(msg)
                };
            }

            //取得查询的数据集
            List<CustomDbParamter> paramers = new List<CustomDbParamter>();
            // Nothing from the request is bound as a separate parameter; the condition and the
            // group column reach the database only inside this text.
            CustomDbParamter param1 = new CustomDbParamter();
            param1.ParameterName = "@sSQL";
            param1.DbType = DbType.String;
            param1.Direction = ParameterDirection.Input;
            param1.Value = sSql.ToString();
            paramers.Add(param1);
            //从前台调用的存储过程里取得的数据集
            DBDataSetResult vResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramers, "Result_Set");
            //取得在前台cs公用类传过来的参数 ,修改新风格后加上前台页面需要加载Rpt_Comm加载公用Jsmodel
            string result = RptHelper.GetRptJsonResult(start, limit, vResultSet, "Result_Set", true, null, "");
            return new ContentResult { Content = result };
        }


        /// <summary>
        /// 客户应收账龄查询:合计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            //拼sql语句
            StringBuilder sSql = new StringBuilder();
            // Grouping only by currency collapses every year, month and customer that matches the
            // condition into one row per currency. For example, matching rows in USD and CNY give
            // two rows.
            sSql.Append("SELECT CURRENCY ");
            sSql.Append(",SUM(UPMONTHDRBAL) UPMONTHDRBAL,SUM(MONTHDR) MONTHDR,SUM(MONTHDRSTL) MONTHDRSTL,SUM(MONTHDRBAL) MONTHDRBAL");
            sSql.Append(",SUM(UPMONTHTTLDRBAL) UPMONTHTTLDRBAL,SUM(MONTHTTLDR) MONTHTTLDR,SUM(MONTHTTLDRSTL) MONTHTTLDRSTL,SUM(MONTHTTLDRBAL) MONTHTTLDRBAL");
            sSql.Append(",SUM(UPMONTHCRBAL) UPMONTHCRBAL,SUM(MONTHCR) MONTHCR,SUM(MONTHCRSTL) MONTHCRSTL,SUM(MONTHCRBAL) MONTHCRBAL");
            sSql.Append(",SUM(UPMONTHTTLCRBAL) UPMONTHTTLCRBAL,SUM(MONTHTTLCR) MONTHTTLCR,SUM(MONTHTTLCRSTL) MONTHTTLCRSTL,SUM(MONTHTTLCRBAL) MONTHTTLCRBAL");
            sSql.Append(" FROM ch_custbalance F ");
            if (!string.IsNullOrEmpty(condition))
            {
                if (!IsSafeCondition(condition))
                {
                    JsonResponse err = new JsonResponse { Success = false, Message = "查询条件无效" };
                    return new ContentResult
                    {
                        Content =
                            Helper.JsonConvert.Serialize(err)
                    };
                }
                sSql.Append(" Where " + condition);
            }
            // With no ORDER BY, the order of the currency totals is left to the database.
            sSql.Append(" Group by F.CURRENCY ");

            //取得查询的数据集
            List<CustomDbParamter> paramers = new List<CustomDbParamter>();
            CustomDbParamter param1 = new CustomDbParamter();
            param1.ParameterName = "@sSQL";
            param1.DbType = DbType.String;
            param1.Direction = ParameterDirection.Input;
            param1.Value = sSql.ToString();
            paramers.Add(param1);
            //从前台调用的存储过程里取得的数据集
            DBDataSetResult vResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramers, "Result_Set");
            //取得在前台cs公用类传过来的参数 ,修改新风格后加上前台页面需要加载Rpt_Comm加载公用Jsmodel
            string result = RptHelper.GetRptJsonResult(start, limit, vResultSet, "Result_Set", true, null, "");
            return new ContentResult { Content = result };
        }

        //查询条件只允许为单一过滤表达式
        private static bool IsSafeCondition(string condition)
        {
            // Quoted literals, including doubled '' escapes, are replaced with a space first, so
            // text inside strings cannot trip the checks below. For example, NAME='O''Brien; x'
            // becomes "NAME= " before scanning.
            string rest = Regex.Replace(condition, @"'(?:[^']|'')*'", " ");
            if (rest.IndexOf('\'') >= 0 || rest.Contains(";") || rest.Contains("--") || rest.Contains("/*"))
                return false;
            // Word boundaries keep column names such as UPDATED_BY from matching update. xp_ and
            // sp_ have no boundaries and match anywhere, in any case, even inside a longer name.
            return !Regex.IsMatch(rest, @"\b(select|insert|update|delete|drop|exec|execute|union|declare|alter|create|truncate|merge|into|waitfor|shutdown|grant|revoke|openrowset|opendatasource)\b|xp_|sp_", RegexOptions.IgnoreCase);
        }

    }
}
