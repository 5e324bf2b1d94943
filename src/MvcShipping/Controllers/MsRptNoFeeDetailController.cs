/*
 * Serves a fee-summary report over the CH_FEE table joined to V_OP_BILL. Each list action runs the
 * caller's filter through SqlCondition.Checked, ANDs it with a per-user visibility fragment from
 * GetRangDAStr, and builds a SQL Server query from it. In print mode the action returns that SQL
 * text in a JsonResponse; otherwise it sends the text to the sMsExesqlQry procedure and returns
 * the JSON built by RptHelper. BsListData totals fees per bill and fee customer, CustListData per
 * customer, SumListData over all matching rows, and FeeListData lists single fee rows.
 * GetRangDAStr's fragments refer to alias B, so every query it feeds joins V_OP_BILL as B.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using System.Text;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using HcUtility.Comm;
using System.Data;
using System.Data.Common;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;

/// <summary>
/// 杂费汇总相关
/// </summary>
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 杂费汇总相关
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptNoFeeDetailController : Controller
    {

        #region 系统数据
        /// <summary>
        /// 整体框架
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Second view entry point; like Index it returns its view without a model.
        /// </summary>
        public ActionResult CrIndex()
        {
            return View();
        }
        #endregion

        #region Json同步数据

        /// <summary>
        /// 获取表格数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // The caller's filter passes through SqlCondition.Checked before anything is added to
            // it. The result is then appended as text to the WHERE clause below.
            condition = SqlCondition.Checked(condition);
            string rangeDAstr = "";
            // Session values are read with Convert.ToString, so a missing key becomes an empty
            // string rather than null. The 'index' argument makes GetRangDAStr take its department
            // branch when the visible range is '2'.
            rangeDAstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeDAstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The caller's condition is wrapped in parentheses so that an OR inside it
                    // cannot get past the AND with the visibility filter. For example, 'a=1 or
                    // b=2' becomes '(a=1 or b=2) and <range>'.
                    condition = "(" + condition + ") and " + rangeDAstr;
                }
                else
                {
                    // With no caller condition, the range fragment alone becomes the WHERE clause.
                    // An empty range string leaves condition as it was and adds no restriction.
                    condition = rangeDAstr;
                }
            }
            StringBuilder sb = new StringBuilder();
            // Every fee column below is aggregated, so each bill column selected here must also
            // appear in the GROUP BY further down.
            sb.Append("SELECT B.BSNO,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // A date equal to the 1900-01-01 midnight sentinel is shown as an empty string. Any
            // other date is formatted with CONVERT style 23, which gives yyyy-mm-dd text.
            sb.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            sb.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            sb.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            sb.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sb.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // FEESTATUS 1 is labelled '锁定'. Every other value, including NULL, falls to the ELSE
            // and is labelled '未锁定'.
            sb.Append(",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            sb.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            sb.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            // Each total sums only the fee rows that match one FEETYPE (1 feeds the DR columns, 2
            // the CR columns) and one currency; other rows add 0. AMOUNT gives the plain totals,
            // SETTLEMENT the STL totals and AMOUNT-SETTLEMENT the BAL totals. The outer isnull
            // turns an all-NULL sum into 0.
            sb.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            // ISNULL wraps the difference, not each operand. So a row with AMOUNT 100 and a NULL
            // SETTLEMENT adds 0 to the balance here, not 100.
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // Any currency other than 'RMB' or 'USD', including a NULL currency, falls into the OT
            // columns. For example, a FEETYPE 1 row in another currency with AMOUNT 100 and
            // SETTLEMENT 40 adds 100 to OTDR, 40 to STLOTDR and 60 to BALOTDR.
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");

            //发票
            sb.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            // Unlike the other totals, INVRMB and INVUSD ignore FEETYPE, so they add the invoiced
            // amounts of both fee types together. Currencies other than RMB and USD have no
            // invoice column.
            sb.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");

            //本位币预测算
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            // The TTL columns convert each fee row by its own EXCHANGERATE, and a NULL rate counts
            // as 0. For example, a FEETYPE 2 row of 50 at rate 7 adds 350 to TTLCR.
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,");
            // As in the currency BAL columns, a NULL AMOUNT or SETTLEMENT makes the row's whole
            // contribution 0 before it is multiplied by the rate.
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR");
            //实时滞留天数
            sb.Append(",case when isnull(SUM(F.AMOUNT),0)<>isnull(SUM(F.SETTLEMENT),0) then (case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],B.OPDATE, GETDATE()) end) ");
            // S.SETTLETIME comes from a LEFT JOIN. A settled group with no matching
            // V_MAX_SETTLEMENTTIME row therefore gets a NULL day count, because DATEDIFF with a
            // NULL end date returns NULL.
            sb.Append(" else (case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],B.OPDATE, S.SETTLETIME) end) end AS ACTUALDAY");
            //实收滞留天数
            sb.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(SUM(F.AMOUNT),0)<>isnull(SUM(F.SETTLEMENT),0) then DATEDIFF([day],B.OPDATE,(CASE C.STLNAME WHEN '月结' THEN ");
            // For '月结', the due date is the month start plus STLDATE days (1 if NULL), then one
            // month later. For example, OPDATE on the 20th with STLDATE 10 gives the 11th of the
            // next month.
            sb.Append("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(B.OPDATE)+1,B.OPDATE)))");
            // For '半月结' with OPDATE on or before the 15th, the due date is the month start plus
            // STLFIRSTHALFDATE days (16 if NULL). With the default, OPDATE on the 5th gives the
            // 17th of the same month.
            sb.Append("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, B.OPDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(B.OPDATE)+1,B.OPDATE))");
            // For '半月结' with OPDATE after the 15th, the due date is the month start plus
            // STLMIDDLEDATE days (1 if NULL), then one month later. With the default, this gives
            // the 2nd of the next month.
            sb.Append("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(B.OPDATE)+1,B.OPDATE))) END)");
            // Any other settlement name, including NULL when no info_client row matched, measures
            // up to GETDATE(). A settled group measures up to S.SETTLETIME, as ACTUALDAY does.
            sb.Append("ELSE GETDATE() END)) else (DATEDIFF([day],B.OPDATE, S.SETTLETIME)) end end AS NODAY");
            sb.Append(" FROM CH_FEE F ");
            // The INNER JOIN drops fee rows whose BSNO has no bill. The B alias it defines is the
            // one GetRangDAStr's fragments refer to.
            sb.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // Clients are matched on SHORTNAME against the fee's customer name. If several
            // info_client rows share a short name, each fee row joins once per match before
            // grouping.
            sb.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            // The settlement-time view is matched on both customer and bill, so each fee customer
            // of a bill gets its own settlement time.
            sb.Append(" LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=F.CUSTOMERNAME AND S.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }

            // F.CUSTOMERNAME, the client columns and S.SETTLETIME are grouped as well, so the
            // output has one row per bill and fee customer. C.STLNAME and the other C.STL columns
            // must stay here because the NODAY CASE reads them outside an aggregate.
            sb.Append(" GROUP BY B.BSNO,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            sb.Append(" B.ETD");
            sb.Append(" ,B.OPDATE,B.ENTERP");
            sb.Append(" ,B.CUSTOMDATE");
            sb.Append(" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sb.Append(" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,F.CUSTOMERNAME,C.[DESCRIPTION] ");
            sb.Append(" ,c.STLNAME,C.STLDATE,C.STLFIRSTHALFDATE,C.STLMIDDLEDATE, S.SETTLETIME");

            // Print mode returns the finished SQL text in the JSON Data field instead of running
            // it. Any printstr other than the exact string 'true' takes the query path.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                //打印时按点击表格的排序排列
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // sortstr is appended as given, so it must be a valid ORDER BY list over the
                    // selected columns or their aliases.
                    sb.Append(" order by " + sortstr);
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }
                var rjson = new JsonResponse() { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult() { Content = JsonConvert.Serialize(rjson) };
            }
            else
            {
                // Grid sorting comes from DatasetSort.Getsortstring(sort). When that returns
                // nothing, rows are ordered by fee customer and then operation date.
                string strsort = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    sb.Append(" order by " + strsort);
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }

                // The whole SQL text goes as the single @sSQL input parameter to the sMsExesqlQry
                // procedure, and the result is read back under the table name Result_Set.
                List<CustomDbParamter> parms = new List<CustomDbParamter>();

                CustomDbParamter dbParam = new CustomDbParamter();
                dbParam.ParameterName = "@sSQL";
                dbParam.DbType = DbType.String;
                dbParam.Direction = ParameterDirection.Input;
                dbParam.Value = sb.ToString();
                parms.Add(dbParam);

                DBDataSetResult myres = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parms, "Result_Set");
                // start and limit are passed, together with the result set, to
                // RptHelper.GetRptJsonResult, which builds the JSON string returned to the client.
                string result = RptHelper.GetRptJsonResult(start, limit, myres, "Result_Set", true, null, "");
                return new ContentResult() { Content = result };
            }
        }

        /// <summary>
        /// 获取sql语句
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetSqlStr(string condition)
        {
            // Applies the same check and range merge as the list actions, then returns the final
            // WHERE condition in the JSON Data field. The condition may be empty, and no query is
            // run.
            condition = SqlCondition.Checked(condition);
            string rangeDAstr = "";
            rangeDAstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeDAstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangeDAstr;
                }
                else
                {
                    condition = rangeDAstr;
                }
            }
            var rjson = new JsonResponse() { Success = true, Message = "完成", Data = condition };
            return new ContentResult() { Content = JsonConvert.Serialize(rjson) };
        }

        /// <summary>
        /// 杂费明细
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult FeeListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Same filter merge as BsListData. Here alias B comes from a LEFT JOIN rather than an
            // INNER JOIN.
            condition = SqlCondition.Checked(condition);
            string rangeDAstr = "";
            rangeDAstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeDAstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangeDAstr;
                }
                else
                {
                    condition = rangeDAstr;
                }
            }
            StringBuilder sb = new StringBuilder();
            // Returns one row per fee with no aggregation, so this query needs neither GROUP BY
            // nor the day calculations.
            sb.Append("SELECT F.GID,F.FEETYPE,F.FEENAME,F.FEEDESCRIPTION,F.CUSTOMERNAME AS CUSTNAME,F.UNIT,F.UNITPRICE,F.QUANTITY,F.AMOUNT,F.CURRENCY,F.EXCHANGERATE");
            sb.Append(",F.TAXRATE,F.NOTAXAMOUNT,F.ACCTAXRATE,F.REMARK,F.SETTLEMENT,F.INVOICE,F.ORDERAMOUNT,F.ORDERINVOICE,F.ENTEROPERATOR,F.FEESTATUS");
            // The status and type labels come from correlated lookups in tSysEnumValue for
            // language 0. A code with no entry there gives a NULL label.
            sb.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=F.FeeStatus) as FeeStatus_Ref");
            sb.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=F.FeeType) as FeeType_Ref");
            sb.Append(" FROM CH_FEE F ");
            // Because this is a LEFT JOIN, a fee without a bill stays in the list unless the
            // filter tests a B column; a NULL value makes that comparison fail.
            sb.Append(" LEFT JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                //打印时按点击表格的排序排列               
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // F.SORT is always added after the chosen order, so fees that tie on the
                    // user's sort columns still come out in their stored sequence.
                    sb.Append(" order by " + sortstr + ",F.SORT");
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME,F.SORT");
                }
                var rjson = new JsonResponse() { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult() { Content = JsonConvert.Serialize(rjson) };
            }
            else
            {
                // Same sort choice as the print branch, but the columns come from the grid's sort
                // argument. The default is the customer name followed by F.SORT.
                string strsort = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    sb.Append(" order by " + strsort + ",F.SORT");
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME,F.SORT");
                }

                List<CustomDbParamter> parms = new List<CustomDbParamter>();

                CustomDbParamter dbParam = new CustomDbParamter();
                dbParam.ParameterName = "@sSQL";
                dbParam.DbType = DbType.String;
                dbParam.Direction = ParameterDirection.Input;
                dbParam.Value = sb.ToString();
                parms.Add(dbParam);

                DBDataSetResult myres = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parms, "Result_Set");
                string result = RptHelper.GetRptJsonResult(start, limit, myres, "Result_Set", true, null, "");
                return new ContentResult() { Content = result };
            }
        }

        /// <summary>
        /// 客户杂费
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Same filter merge as the other list actions. The range fragment works here because
            // V_OP_BILL is joined as B, even though no bill column is selected.
            condition = SqlCondition.Checked(condition);
            string rangeDAstr = "";
            rangeDAstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeDAstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangeDAstr;
                }
                else
                {
                    condition = rangeDAstr;
                }
            }
            StringBuilder sb = new StringBuilder();

            // Returns one row per fee customer with its client description. The totals follow the
            // same FEETYPE and currency rules as BsListData but have no invoice or day columns.
            sb.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            sb.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            sb.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            //本位币预测算
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR");
            sb.Append(" FROM CH_FEE F ");
            sb.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // If two info_client rows share a short name but have different DESCRIPTION values,
            // the customer appears once per description, and each row carries the fee totals
            // again.
            sb.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }
            // Only the grouped customer columns can appear in the print sortstr or grid sort; any
            // other column makes the ORDER BY invalid under this GROUP BY.
            sb.Append(" Group by F.CUSTOMERNAME,C.[DESCRIPTION] ");


            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                //打印时按点击表格的排序排列
                if (!string.IsNullOrEmpty(sortstr))
                {
                    sb.Append(" order by " + sortstr);
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME");
                }
                var rjson = new JsonResponse() { Success = true, Message = "完成", Data = sb.ToString() };
                return new ContentResult() { Content = JsonConvert.Serialize(rjson) };
            }
            else
            {
                string strsort = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    sb.Append(" order by " + strsort);
                }
                else
                {
                    sb.Append(" order by F.CUSTOMERNAME");
                }

                List<CustomDbParamter> parms = new List<CustomDbParamter>();

                CustomDbParamter dbParam = new CustomDbParamter();
                dbParam.ParameterName = "@sSQL";
                dbParam.DbType = DbType.String;
                dbParam.Direction = ParameterDirection.Input;
                dbParam.Value = sb.ToString();
                parms.Add(dbParam);

                DBDataSetResult myres = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parms, "Result_Set");
                string result = RptHelper.GetRptJsonResult(start, limit, myres, "Result_Set", true, null, "");
                return new ContentResult() { Content = result };
            }
        }

        /// <summary>
        /// 根据客户杂费汇总
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            // This action takes no print or sortstr arguments and always runs the query.
            condition = SqlCondition.Checked(condition);
            string rangeDAstr = "";

            rangeDAstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeDAstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangeDAstr;
                }
                else
                {
                    condition = rangeDAstr;
                }
            }
            StringBuilder sb = new StringBuilder();

            // With no GROUP BY, the aggregates collapse to exactly one row, even when no fee
            // matches the filter. In that case the isnull wrappers make every total 0.
            sb.Append("SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            //本位币预测算
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,");
            sb.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR");
            sb.Append(" FROM CH_FEE F ");
            sb.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" Where " + condition);
            }

            List<CustomDbParamter> parms = new List<CustomDbParamter>();

            CustomDbParamter dbParam = new CustomDbParamter();
            dbParam.ParameterName = "@sSQL";
            dbParam.DbType = DbType.String;
            dbParam.Direction = ParameterDirection.Input;
            dbParam.Value = sb.ToString();
            parms.Add(dbParam);

            DBDataSetResult myres = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parms, "Result_Set");
            // The single totals row goes through the same RptHelper call as the lists, with start
            // and limit passed on as received.
            string result = RptHelper.GetRptJsonResult(start, limit, myres, "Result_Set", true, null, "");
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// 当前用户的权限过滤sql查询语句
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Returns a WHERE fragment over alias B built from the user's visible range for the
            // 'modNoTotalreportRange' authority entry. '4' gives '1=2', '3' limits to the user's
            // own bills as OP or SALE, '2' to the department's or the company's bills, and '1' to
            // the company's bills. Any other value gives an empty string, which callers treat as
            // no restriction.
            string rangeDAstr = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            sb.Append("  where [NAME]='modNoTotalreportRange' and USERID=@USERID and ISDELETE=0");
            // Both ranges start as '4', so a user with no matching, non-deleted authority row gets
            // the no-rows filter.
            string viewrange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            // The user id is bound as a parameter. A null id is sent as an empty string, which is
            // expected to match no row and so leaves the default range.
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Only the first row read is used. The break stops reading, and the query sets no
                // order among several matching rows.
                while (dr.Read())
                {
                    // Convert.ToString turns a DBNull range into an empty string, which matches
                    // none of the branches below, so the method returns an empty fragment.
                    viewrange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            if (viewrange == "4")
            {
                // '1=2' is always false, so the caller's query stays valid SQL but returns no
                // rows.
                rangeDAstr = "1=2";
            }
            else if (viewrange == "3")
            {
                // usercode is the caller's SHOWNAME session value. It is matched against both the
                // OP and the SALE column of the bill.
                rangeDAstr = " (B.OP='" + EscapeSqlValue(usercode) + "' OR B.SALE='" + EscapeSqlValue(usercode) + "')";
            }
            else if (viewrange == "2")
            {
                // Only the 'index' argument, which every action here passes, takes the department
                // branch. Any other tb falls back to the same company filter used for range '1'.
                if (tb == "index")
                {
                    RangeDA range = new RangeDA();
                    // RangeDA.GetDEPTNAME supplies the department name. The query then lists the
                    // SHOWNAME of every user who belongs to both the given company and that
                    // department.
                    string deptname = range.GetDEPTNAME(userid);
                    StringBuilder tempsb = new StringBuilder();
                    tempsb.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database tempdb = DatabaseFactory.CreateDatabase();
                    DbCommand tempcmd = tempdb.GetSqlStringCommand(tempsb.ToString());
                    tempdb.AddInParameter(tempcmd, "@COMPANYID", DbType.String, companyid ?? "");
                    tempdb.AddInParameter(tempcmd, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (IDataReader dr = tempdb.ExecuteReader(tempcmd))
                    {
                        rangeDAstr = "";
                        while (dr.Read())
                        {
                            // The first name opens the parenthesis and later names are ORed on.
                            // For example, names X and Y give (B.OP='X' OR B.SALE='X' or B.OP='Y'
                            // OR B.SALE='Y').
                            if (rangeDAstr == "")
                            {
                                rangeDAstr = " (B.OP='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                rangeDAstr = rangeDAstr + " or B.OP='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "'";
                            }
                        }
                        // With no users found, the fragment falls back to '1=2'. Otherwise the
                        // opening parenthesis is closed, so the whole OR list stays one term when
                        // callers AND it with their condition.
                        rangeDAstr = rangeDAstr == "" ? "1=2" : rangeDAstr + ")";
                        dr.Close();
                    }
                }
                else
                {
                    // Matches bills whose upper-cased Corpid equals the session's company id after
                    // quote escaping.
                    rangeDAstr = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
                }
            }
            else if (viewrange == "1")
            {
                // Range '1' gives the same company-wide filter as the non-index case of range '2'.
                rangeDAstr = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
            }
            return rangeDAstr;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal it is placed
        /// in; for example, a'b becomes a''b. A null value becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
    }
}
