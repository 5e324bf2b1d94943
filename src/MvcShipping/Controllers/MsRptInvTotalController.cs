/*
 * Builds and runs fee-summary reports for the invoice-total screen by assembling SQL Server query
 * text and sending it to the `sMsExesqlQry` stored procedure. Each list action first calls
 * `GetRangDAStr` to turn the session user's visibility setting into a WHERE fragment, then ANDs it
 * onto the caller's condition. Rows are fees in `CH_FEE` joined to bills in `V_OP_BILL` and summed
 * per bill, per `SALE`, per customer, or per fee type. Three list actions can return the finished
 * SQL instead of running it when `printstr` is "true", and `GetSqlStr` returns only the merged
 * condition. `RptHelper.GetRptJsonResult` turns the named result table into the JSON reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;

using CalbeRo.MvcShipping.Helper;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Controller whose actions all read `USERID`, `SHOWNAME` and `COMPANYID` from the session to
    /// limit which bills a user may see.
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptInvTotalController : Controller
    {
        #region initial
        /// <summary>
        /// Serves the report page; every data action below is a separate request that returns JSON
        /// text, not a view.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        #endregion
        #region Data
        #region 取报表数据
        /// <summary>
        /// Produces one row per bill and fee customer, with bill fields and per-currency and
        /// converted fee totals. `start` and `limit` are handed to `RptHelper.GetRptJsonResult`
        /// together with the full result set, and `condition` is raw SQL text placed after WHERE.
        /// </summary>
        public ContentResult BsListData(int start, int limit, string condition, string sort,string printstr)
        {
            // The range fragment is never empty for a visibility value of "4", "3" or "2": "4"
            // gives "1=2", so a user with no authority row gets an empty report whatever
            // `condition` says.
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // Both pieces are joined with a plain " and ", so the range limit applies
                    // together with the user's filter.
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            // Column list, GROUP BY list and ORDER BY are built in separate steps, so a bill
            // column added to the SELECT must also be added to the GROUP BY below or the query
            // fails.
            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT B.BSNO, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // Dates equal to 1900-01-01 are treated as "no date" and shown as an empty string; any
            // other date is formatted by style 23 as yyyy-mm-dd.
            sqlstr.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            sqlstr.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            sqlstr.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            sqlstr.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sqlstr.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // FEESTATUS 1 maps to one label text and every other value, null included, maps to the
            // other.
            sqlstr.Append(",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");

            // Fee-level customer name; it is also in the GROUP BY, so a bill whose fees belong to
            // two customers yields two rows.
            sqlstr.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            // RMB columns sum only fees whose CURRENCY is exactly 'RMB'; null amounts count as 0,
            // and the outer isnull turns an empty group into 0.
            sqlstr.Append(",isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            // Uninvoiced balance per fee is AMOUNT minus INVOICE; a null AMOUNT makes the whole
            // term 0. Example: amount 100, invoice 40 gives 60.
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLRMB,");
            // Invoiced but not settled: only fees with a nonzero invoice count, and only the part
            // by which the invoice exceeds the settlement. Example: invoice 100, settlement 30
            // adds 70; invoice 30, settlement 100 adds 0.
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLRMB,");
            // Settled but not invoiced mirrors the column above with the roles swapped. Example:
            // settlement 50, invoice 20 adds 30; a zero or null settlement adds nothing.
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVUSD,");
            // Converted totals cover every currency, each fee multiplied by its own EXCHANGERATE.
            // Example: 200 USD at rate 6.5 plus 100 RMB at rate 1 gives 1400; a null rate makes
            // that fee count 0.
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0)),0) AS TTL,");
            sqlstr.Append("isnull(SUM(ISNULL(INVOICE,0) * ISNULL(EXCHANGERATE,0)),0) AS TTLINV,");
            // Same per-fee balance as the RMB and USD columns, but weighted by the fee's exchange
            // rate before summing.
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT-ISNULL(INVOICE,0),0) * ISNULL(EXCHANGERATE,0)),0) AS BALINVTTL,");
            sqlstr.Append("isnull(SUM(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0)),0) AS STLTTL,");
            // The converted invoiced-not-settled and settled-not-invoiced columns apply the same
            // per-fee rules as the currency columns, then multiply by the rate.
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS INVNOSTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLNOINV");

            
            // Every query in this controller starts from fees, so a bill with no fees never
            // appears in any report.
            sqlstr.Append(" FROM CH_FEE F ");
            sqlstr.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // No columns of `info_client` are selected; alias C is there for the caller's
            // condition to refer to.
            sqlstr.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }

            // Must list every non-aggregated column of the SELECT, including the raw ETD, OPDATE
            // and CUSTOMDATE that the CASE expressions read.
            sqlstr.Append(" GROUP BY B.BSNO,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            sqlstr.Append(" B.ETD");
            sqlstr.Append(" ,B.OPDATE,B.ENTERP");
            sqlstr.Append(" ,B.CUSTOMDATE");
            sqlstr.Append(" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sqlstr.Append(" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,F.CUSTOMERNAME");
            // `sort` is turned into an ORDER BY list by `DatasetSort`; when that gives an empty
            // string, rows are ordered by fee customer and then operation date.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sqlstr.Append(" order by " + sortstr);
            }
            else
            {
                sqlstr.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
            }
            // In this mode nothing runs against the database; the reply's Data carries the
            // complete SQL text, range fragment and ordering included.
            if ((!string.IsNullOrEmpty(printstr))&&printstr=="true")
            {
                JsonResponse response = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = sqlstr.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            else
            {
                // The query text travels as the single string parameter `@sSQL` of the stored
                // procedure, which returns it as the table named "Result_Set".
                List<CustomDbParamter> paras = new List<CustomDbParamter>();
                CustomDbParamter para1 = new CustomDbParamter();
                para1.ParameterName = "@sSQL";
                para1.DbType = System.Data.DbType.String;
                para1.Direction = System.Data.ParameterDirection.Input;
                para1.Value = sqlstr.ToString();
                paras.Add(para1);

                DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");

                // The table name passed here has to match the name given to `GetMsSqlPrcDataSet`
                // above, or the helper is reading a table that was never filled.
                string result = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true, null, "");

                return new ContentResult { Content = result };
            }
        }
        #endregion
        #region 取查询条件并转换sql语句
        /// <summary>
        /// Gives the client the same merged filter the list actions would use, user condition plus
        /// range fragment, without building or running any query.
        /// </summary>
        public ContentResult GetSqlStr(string condition)
        {
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            // Data holds the merged condition, which can be an empty string when both the
            // condition and the range fragment are empty.
            JsonResponse response = new JsonResponse()
            {
                Success = true,
                Message = "完成",
                Data = condition
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(response)
            };
        }
        #endregion 
        #region 获取客服统计数据
        /// <summary>
        /// Groups fees by the bill's `SALE` and by fee type, so each salesperson gets up to one row
        /// per fee type. The amount columns follow the same rules as in `BsListData`.
        /// </summary>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr)
        {
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT B.SALE");
            // FEETYPE 1 and 2 get their own labels; any other value, null included, is shown as an
            // empty string but still forms its own group.
            sqlstr.Append(",CASE F.FEETYPE WHEN 1 THEN '收' WHEN 2 THEN '付' ELSE '' END AS FEETYPEREF");
           
            sqlstr.Append(",isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVUSD,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0)),0) AS TTL,");
            sqlstr.Append("isnull(SUM(ISNULL(INVOICE,0) * ISNULL(EXCHANGERATE,0)),0) AS TTLINV,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT-ISNULL(INVOICE,0),0) * ISNULL(EXCHANGERATE,0)),0) AS BALINVTTL,");
            sqlstr.Append("isnull(SUM(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0)),0) AS STLTTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS INVNOSTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLNOINV");
         

            sqlstr.Append(" FROM CH_FEE F ");
            sqlstr.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }

            // The GROUP BY holds only B.SALE and F.FEETYPE, so a column added to the SELECT
            // outside an aggregate has to be added here too.
            sqlstr.Append(" Group by B.SALE,F.FEETYPE ");
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sqlstr.Append(" order by " + sortstr);
            }
            else
            {
                // Without a usable sort the rows come out by `SALE` only, so the order of fee
                // types within one salesperson is not fixed.
                sqlstr.Append(" order by B.SALE");
            }


            if ((!string.IsNullOrEmpty(printstr)) && printstr == "true")
            {
                JsonResponse response = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = sqlstr.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            else
            {
                List<CustomDbParamter> paras = new List<CustomDbParamter>();
                CustomDbParamter para1 = new CustomDbParamter();
                para1.ParameterName = "@sSQL";
                para1.DbType = System.Data.DbType.String;
                para1.Direction = System.Data.ParameterDirection.Input;
                para1.Value = sqlstr.ToString();
                paras.Add(para1);

                DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");

                string result = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true, null, "");

                return new ContentResult { Content = result };
            }
        }
        #endregion 
        #region 获取客户统计数据
        /// <summary>
        /// Same report as `SaleListData` but keyed on the fee-level customer name instead of the
        /// bill's `SALE`.
        /// </summary>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr)
        {
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            StringBuilder sqlstr = new StringBuilder();
            // The customer comes from the fee row, not the bill, so one bill can add to several
            // customers' rows.
            sqlstr.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            sqlstr.Append(",CASE F.FEETYPE WHEN 1 THEN '收' WHEN 2 THEN '付' ELSE '' END AS FEETYPEREF");
            sqlstr.Append(",isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVUSD,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0)),0) AS TTL,");
            sqlstr.Append("isnull(SUM(ISNULL(INVOICE,0) * ISNULL(EXCHANGERATE,0)),0) AS TTLINV,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT-ISNULL(INVOICE,0),0) * ISNULL(EXCHANGERATE,0)),0) AS BALINVTTL,");
            sqlstr.Append("isnull(SUM(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0)),0) AS STLTTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS INVNOSTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLNOINV");

            sqlstr.Append(" FROM CH_FEE F ");
            sqlstr.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }
          

            // One row per fee customer and fee type; two fee types for one customer give two rows.
            sqlstr.Append(" Group by F.CUSTOMERNAME,F.FEETYPE ");
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                sqlstr.Append(" order by " + sortstr);
            }
            else
            {
                sqlstr.Append(" order by F.CUSTOMERNAME");
            }


            if ((!string.IsNullOrEmpty(printstr)) && printstr == "true")
            {
                JsonResponse response = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = sqlstr.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            else
            {
                List<CustomDbParamter> paras = new List<CustomDbParamter>();
                CustomDbParamter para1 = new CustomDbParamter();
                para1.ParameterName = "@sSQL";
                para1.DbType = System.Data.DbType.String;
                para1.Direction = System.Data.ParameterDirection.Input;
                para1.Value = sqlstr.ToString();
                paras.Add(para1);

                DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");

                string result = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true, null, "");

                return new ContentResult { Content = result };
            }
        }
        #endregion 
        #region 取应收/应付统计
        /// <summary>
        /// Grand totals per fee type over every bill the filter and range allow. It takes no print
        /// flag and always runs the query, and `sort` is never applied.
        /// </summary>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            StringBuilder sqlstr = new StringBuilder();
            // Constant column so that every row returned carries the same value 1.
            sqlstr.Append("SELECT 1 AS NO");
                     
            sqlstr.Append(",CASE F.FEETYPE WHEN 1 THEN '收' WHEN 2 THEN '付' ELSE '' END AS FEETYPEREF");
            sqlstr.Append(",isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLRMB,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVUSD,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0)),0) AS TTL,");
            sqlstr.Append("isnull(SUM(ISNULL(INVOICE,0) * ISNULL(EXCHANGERATE,0)),0) AS TTLINV,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT-ISNULL(INVOICE,0),0) * ISNULL(EXCHANGERATE,0)),0) AS BALINVTTL,");
            sqlstr.Append("isnull(SUM(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0)),0) AS STLTTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS INVNOSTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLNOINV");

            sqlstr.Append(" FROM CH_FEE F ");
            sqlstr.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }

            // Grouping on fee type alone gives at most one row per distinct FEETYPE, and no ORDER
            // BY is appended.
            sqlstr.Append(" Group by F.FEETYPE ");
         

            List<CustomDbParamter> paras = new List<CustomDbParamter>();
            CustomDbParamter para1 = new CustomDbParamter();
            para1.ParameterName = "@sSQL";
            para1.DbType = System.Data.DbType.String;
            para1.Direction = System.Data.ParameterDirection.Input;
            para1.Value = sqlstr.ToString();
            paras.Add(para1);

            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");

            string result = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true, null, "");

            return new ContentResult { Content = result };
        }
        #endregion 
       #endregion
        #region 获取数据范围条件SQL
        /// <summary>
        /// Reads the user's visibility value for 'modInvTotalreportRange' and returns a WHERE
        /// fragment over alias B, or an empty string. Every caller in this controller passes `tb`
        /// as "index". The fragment refers to B, so it only works in queries that alias the bill
        /// view as B.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string returnstr = "";
            StringBuilder sqlstr1 = new StringBuilder();
            sqlstr1.Append("SELECT ");
            sqlstr1.Append(" VISIBLERANGE,OPERATERANGE ");
            sqlstr1.Append("  from VW_User_Authority ");
            // The user id is sent as a parameter here, while the values placed into the fragments
            // below are quoted through `SqlQuote`.
            sqlstr1.Append("  where [NAME]='modInvTotalreportRange' and USERID=@USERID and ISDELETE=0");
            // Both values start as "4", so a user with no matching, non-deleted authority row is
            // treated as value "4".
            string visiblerang = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sqlstr1.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            // Only the first row read is used; the break stops at it, and the order of several
            // matching rows is not fixed by the query.
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    visiblerang = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            if (visiblerang == "4")// "不可见"
            {
                // A condition that is never true, so every report built with it comes back empty.
                returnstr = "1=2";
            }
            else
            {
                if (visiblerang == "3")// "点击操作员（N）"
                {
                    // The user's show name from the session is matched against operator or
                    // salesperson. Example: show name X gives " (B.OP='X' OR B.SALE='X')".
                    returnstr = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (visiblerang == "2")//"属于同一单位的业务操作员（部门不限）"
                {
                    // Any other `tb` falls back to the company filter used for value "1".
                    if (tb == "index")
                    {
                        // The department comes from `RangeDA.GetDEPTNAME`; users must share both
                        // that department name and the company to be listed.
                        RangeDA ra = new RangeDA();
                        string deptstr = ra.GetDEPTNAME(userid);
                        StringBuilder sqlstr = new StringBuilder();
                        // Both values are sent as parameters, and null values are sent as empty
                        // strings.
                        sqlstr.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database db1 = DatabaseFactory.CreateDatabase();
                        DbCommand cmd1 = db1.GetSqlStringCommand(sqlstr.ToString());
                        db1.AddInParameter(cmd1, "@COMPANYID", DbType.String, companyid ?? "");
                        db1.AddInParameter(cmd1, "@DEPTNAME", DbType.String, deptstr ?? "");
                        using (IDataReader reader = db1.ExecuteReader(cmd1))
                        {
                            returnstr = "";
                            while (reader.Read())
                            {
                                // The first name opens the parenthesis and later names are added
                                // with " or ". Example: names X and Y give " (B.OP='X' OR
                                // B.SALE='X' or B.OP='Y' OR B.SALE='Y')".
                                if (returnstr == "")
                                {
                                    returnstr = " (B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    returnstr = returnstr + " or B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                            }
                            // With no matching users the result is "1=2", so nothing is shown;
                            // otherwise the parenthesis opened for the first name is closed here.
                            returnstr = returnstr == "" ? "1=2" : returnstr + ")";
                            reader.Close();
                        }
                    }
                    else
                    {
                        // UPPER is applied only to the column, so the session company id is
                        // compared exactly as stored in the session.
                        returnstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }
                }
                else if(visiblerang == "1")//"属于同一单位的所有业务（部门不限）"
                {
                    // Any value other than "1", "2", "3" or "4" reaches none of these branches and
                    // returns an empty string, so no range limit is added.
                    returnstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";

                }
            }
            return returnstr;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal; null becomes
        /// an empty string. Example: a'b becomes a''b.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        #endregion
    }
}
