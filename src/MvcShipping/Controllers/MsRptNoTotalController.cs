/*
 * Serves a fee report over bills. Three actions return the page views. Six data actions each build
 * one SQL Server query over CH_FEE joined to V_OP_BILL: grouped per bill, per salesperson, per
 * customer, per vessel and voyage, as a single total, or listed per fee. Every data action first
 * passes the client's filter through WrapCondition, then ANDs on the row-range predicate that
 * GetRangDAStr builds from the session's user id, show name and company id. The finished text is
 * either returned as JSON for printing, or sent as the @sSQL parameter to the stored procedure
 * sMsExesqlQry and paged into JSON by RptHelper.GetRptJsonResult. The range predicate refers to
 * the bill view as B, so every query must keep that alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.Web.Configuration;
using HcUtility.Comm;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 无总金额汇总统计报表,无规则名称。
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptNoTotalController : Controller
    {
        #region 明细查询
        /// <summary>
        /// Index, DrIndex and CrIndex only render their views and run no query; all report rows
        /// come from the ContentResult actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        #endregion
        #region 单块明细查询
        public ActionResult DrIndex()
        {
            return View();
        }
        #endregion
        #region 整体汇总查询
        public ActionResult CrIndex()
        {
            return View();
        }
        #endregion

        #region 账单数据
        /// <summary>
        /// Builds one row per bill and fee customer. Each row holds amount, settled and balance
        /// sums split by FEETYPE 1 (the DR columns) and FEETYPE 2 (the CR columns) and by currency,
        /// plus two day counts. The SQL has no row limit, so start and limit only reach
        /// GetRptJsonResult. condition is a raw predicate over the aliases F, B, C and S; sort is
        /// turned into ORDER BY text, while sortstr is used verbatim in print mode.
        /// </summary>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Wrapping comes first so the client's predicate is parenthesised before the range is
            // ANDed on. Without it, "x=1 or y=2" would become "x=1 or y=2 and range", which SQL
            // reads as x=1 or (y=2 and range). An unbalanced or multi-statement filter comes back
            // as 1=2, and the query then returns nothing.
            condition = WrapCondition(condition);

            // Session values go through Convert.ToString, so a missing key becomes an empty string
            // rather than null; SHOWNAME is the value later compared with B.OP and B.SALE for
            // personal ranges.
            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                         Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // When both parts exist they are joined with AND. With no client filter the range
            // alone becomes the predicate. With an empty range the wrapped filter is left as it
            // is.
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }

            // Every plain column in this SELECT, including those read inside CASE expressions,
            // must also appear in the GROUP BY below; SQL Server rejects a column that is neither
            // grouped nor aggregated.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.BSNO,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // ETD, OPDATE and CUSTOMDATE hold a fixed sentinel date when unset. The CASE turns
            // that sentinel into an empty string and any other value into yyyy-mm-dd text via
            // CONVERT style 23, so these columns come back as strings, not dates.
            strSql.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strSql.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strSql.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // FEESTATUSREF is a label derived from the bill's FEESTATUS: 1 gives the locked text,
            // and every other value, null included, gives the unlocked text.
            strSql.Append(",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            strSql.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            // All sum columns follow one pattern: FEETYPE 1 feeds the DR columns, FEETYPE 2 the CR
            // columns, and any other FEETYPE adds 0 everywhere. Example: a FEETYPE 1 fee in 'RMB'
            // with AMOUNT 500 and SETTLEMENT 200 adds 500 to RMBDR, 200 to STLRMBDR and 300 to
            // BALRMBDR.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            // BAL columns sum ISNULL(AMOUNT-SETTLEMENT,0), so a fee whose AMOUNT or SETTLEMENT is
            // null adds 0 to the balance. For example, AMOUNT 100 with SETTLEMENT null adds 100 to
            // RMBDR, 0 to STLRMBDR and 0 to BALRMBDR.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            // The OT columns take every currency other than 'USD' and 'RMB', so each fee lands in
            // exactly one of the three currency buckets. A null CURRENCY also falls into OT,
            // because neither WHEN matches null.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            // INVRMB and INVUSD sum INVOICE without looking at FEETYPE, so both fee types add
            // together here, and invoices in other currencies appear in no column.
            strSql.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            strSql.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            // The TTL columns convert each fee by its own EXCHANGERATE and round to 2 decimals
            // before summing. Example: AMOUNT 100 at rate 6.8953 gives 689.53 per row, and three
            // such rows give 2068.59. A null rate counts as 0, so that fee adds nothing to the TTL
            // totals.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLCR");
            // ACTUALDAY: while the group's summed AMOUNT differs from its summed SETTLEMENT, days
            // run from OPDATE to the server's current date; once the two are equal, days run from
            // OPDATE to S.SETTLETIME. An unset OPDATE gives 0, and a settled group without a
            // V_MAX_SETTLEMENTTIME row gives null.
            strSql.Append(",case when isnull(SUM(F.AMOUNT),0)<>isnull(SUM(F.SETTLEMENT),0) then (case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],B.OPDATE, GETDATE()) end) ");
            strSql.Append(" else (case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else DATEDIFF([day],B.OPDATE, S.SETTLETIME) end) end AS ACTUALDAY");
            // NODAY uses the same settled test and the same sentinel rule. For an unsettled group
            // it counts days from OPDATE to a due date derived from the client's settlement terms
            // in info_client; a settled group counts to S.SETTLETIME, as ACTUALDAY does.
            strSql.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then 0 else case when isnull(SUM(F.AMOUNT),0)<>isnull(SUM(F.SETTLEMENT),0) then DATEDIFF([day],B.OPDATE,(CASE C.STLNAME WHEN '月结' THEN ");
            // For STLNAME '月结' the due date is the first of OPDATE's month plus STLDATE days (1
            // when null), moved one month later. Example: OPDATE on the 20th of a 30-day month
            // with STLDATE 5 gives day 1 + 5 = the 6th, then the 6th of the next month, so NODAY
            // is 16.
            strSql.Append("DATEADD(month,1,DATEADD(day,ISNULL(CAST(C.STLDATE AS INT),1),DATEADD(day,-Day(B.OPDATE)+1,B.OPDATE)))");
            // For '半月结', an OPDATE on days 1 to 15 is due at the first of the month plus
            // STLFIRSTHALFDATE days (16 when null), the 17th by default, so an OPDATE on the 10th
            // gives NODAY 7. For day 16 onward it is due at the first plus STLMIDDLEDATE days (1
            // when null) one month later, the 2nd of the next month by default.
            strSql.Append("WHEN '半月结' THEN (CASE WHEN  DATEPART(DAY, B.OPDATE)<=15 THEN DATEADD(day,ISNULL(CAST(C.STLFIRSTHALFDATE AS INT),16),DATEADD(Day,-Day(B.OPDATE)+1,B.OPDATE))");
            strSql.Append("ELSE DATEADD(MONTH,1,DATEADD(day,ISNULL(CAST(C.STLMIDDLEDATE AS INT),1),DATEADD(Day,-Day(B.OPDATE)+1,B.OPDATE))) END)");
            // Any other STLNAME, including null when the fee customer has no info_client row, uses
            // the current date, so for an unsettled group NODAY then equals ACTUALDAY.
            strSql.Append("ELSE GETDATE() END)) else (DATEDIFF([day],B.OPDATE, S.SETTLETIME)) end end AS NODAY");            
            strSql.Append(" FROM CH_FEE F ");
            // The inner join drops fees whose BSNO has no row in V_OP_BILL, so such fees appear in
            // none of the sums.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // Clients are matched by SHORTNAME against the fee's CUSTOMERNAME. An unmatched fee
            // keeps its row, with null CUSTFULLNAME and null settlement terms. Every extra
            // info_client row with the same SHORTNAME repeats the fee rows, which multiplies that
            // customer's sums.
            strSql.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            // The settlement-time view is matched on both customer and bill, so SETTLETIME is
            // taken per bill and fee customer, the same grain this query groups by.
            strSql.Append(" LEFT JOIN V_MAX_SETTLEMENTTIME S ON (S.CUSTOMERNAME=F.CUSTOMERNAME AND S.BSNO=B.BSNO)  ");
                       
            
            // The WHERE is added only for a non-empty condition. By now that condition is a
            // parenthesised filter, a range predicate, both joined by AND, or 1=2.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            // Grouping includes F.CUSTOMERNAME and S.SETTLETIME alongside the bill columns, so one
            // bill with fees for two customers yields two rows. The settlement-term columns are
            // listed because NODAY reads them outside an aggregate.
            strSql.Append(" GROUP BY B.BSNO,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append(" B.ETD");
            strSql.Append(" ,B.OPDATE,B.ENTERP");
            strSql.Append(" ,B.CUSTOMDATE");
            strSql.Append(" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,F.CUSTOMERNAME,C.[DESCRIPTION] ");
            strSql.Append(" ,c.STLNAME,C.STLDATE,C.STLFIRSTHALFDATE,C.STLMIDDLEDATE, S.SETTLETIME");

            // Print mode matches only the exact lowercase string "true". It appends sortstr
            // unchanged as the ORDER BY and returns the SQL text without running it; any other
            // printstr value runs the query.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }

                // In print mode this action puts the combined WHERE predicate in Message and the
                // full SQL in Data; the other list actions put a fixed text in Message instead.
                JsonResponse jsonRes = new JsonResponse()
                {
                    Success = true,
                    Message = condition,
                    Data = strSql.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonRes)
                };
            }
            else
            {


                // Getsortstring turns the client's sort argument into ORDER BY text. When it
                // yields nothing, the default order by fee customer then OPDATE applies.
                string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(sortstring))
                {
                    strSql.Append(" order by " + sortstring);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }
                // The whole query is sent as one string parameter named @sSQL to sMsExesqlQry, and
                // the returned table is named Result_Set.
                List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
                CustomDbParamter parameter = new CustomDbParamter();
                parameter.ParameterName = "@sSQL";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strSql.ToString();
                parameterList.Add(parameter);

                DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

                // GetRptJsonResult must be given the same table name, Result_Set, that was passed
                // to GetMsSqlPrcDataSet; it also receives the start/limit window used to page the
                // rows.
                string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
                return new ContentResult
                {
                    Content = json
                };
            }
        }
        #endregion


        #region 根据制单人或者操作员获取相应权限的sql语句
        /// <summary>
        /// Returns, as JSON Data, the client's condition combined with the user's range predicate,
        /// without building or running any report query. An empty range returns the condition
        /// unchanged, and an empty condition returns the range alone.
        /// </summary>
        public ContentResult GetSqlStr(string condition)
        {
            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                         Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The condition is parenthesised here so the appended AND binds to the whole
                    // of it, not just its last OR term.
                    condition = "(" + condition + ") and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }
            JsonResponse jsonRes = new JsonResponse()
            {
                Success = true,
                Message = "完成",
                Data = condition
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonRes)
            };
        }
        #endregion
        #region 账单费用数据
        /// <summary>
        /// Lists one row per fee with its bill columns and no grouping or sums, so adding a column
        /// here needs no GROUP BY change. Filter and range are combined as in BsListData.
        /// </summary>
        public ContentResult FeeListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            condition = WrapCondition(condition);

            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT B.BSNO, B.OPLB,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strSql.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strSql.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // Fee columns come from F, with F.CUSTOMERNAME renamed CUSTNAME; both the bill's
            // FEESTATUS and the fee's FEESTATUS are selected.
            strSql.Append(",F.GID,F.FEETYPE,F.FEENAME,F.FEEDESCRIPTION,F.CUSTOMERNAME AS CUSTNAME,F.UNIT,F.UNITPRICE,F.QUANTITY,F.AMOUNT,F.CURRENCY,F.EXCHANGERATE");
            strSql.Append(",F.TAXRATE,F.NOTAXAMOUNT,F.ACCTAXRATE,F.REMARK,F.SETTLEMENT,F.INVOICE,F.ORDERAMOUNT,F.ORDERINVOICE,F.ENTEROPERATOR,F.FEESTATUS");
            // Both _Ref columns are scalar subqueries on tSysEnumValue for LangId 0 and the enum
            // type ids shown. Each returns null when the fee's value has no entry.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=F.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=F.FeeType) as FeeType_Ref");
            strSql.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            strSql.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // F.SORT is always the last sort key, so fees that tie on the chosen keys keep
                    // the order F.SORT gives them. In print mode it follows sortstr; in query mode
                    // it follows the Getsortstring result or the default keys.
                    strSql.Append(" order by " + sortstr + ",F.SORT");
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE,F.SORT");
                }
                JsonResponse jsonRes = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonRes)
                };
            }
            else
            {
                string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(sortstring))
                {
                    strSql.Append(" order by " + sortstring + ",F.SORT");
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE,F.SORT");
                }
                List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
                CustomDbParamter parameter = new CustomDbParamter();
                parameter.ParameterName = "@sSQL";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strSql.ToString();
                parameterList.Add(parameter);

                DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

                string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
                return new ContentResult
                {
                    Content = json
                };
            }
        }
        #endregion

        #region 账单业务代表统计

        /// <summary>
        /// Sums the same amount, settlement, balance and converted columns as BsListData, one row
        /// per B.SALE, without the invoice and day columns. A null SALE forms its own group.
        /// </summary>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            condition = WrapCondition(condition);

            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }

            // Only CH_FEE and V_OP_BILL are joined here, so the client condition may refer only to
            // F and B; the range predicate uses only B.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.SALE");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");

            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLCR");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            // B.SALE is the only plain column selected, so it is the whole GROUP BY. Any ORDER BY
            // key in either mode must be that column or an aggregate alias.
            strSql.Append(" Group by B.SALE ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr + "");
                }
                else
                {
                    strSql.Append(" order by B.SALE");
                }
                JsonResponse jsonRes = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonRes)
                };
            }
            else
            {
                string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(sortstring))
                {
                    strSql.Append(" order by " + sortstring);
                }
                else
                {
                    strSql.Append(" order by B.SALE");
                }
                List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
                CustomDbParamter parameter = new CustomDbParamter();
                parameter.ParameterName = "@sSQL";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strSql.ToString();
                parameterList.Add(parameter);

                DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

                string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
                return new ContentResult
                {
                    Content = json
                };
            }
        }
        #endregion

        #region 账单客户统计

        /// <summary>
        /// Gives one row per fee customer, with its info_client description and the same sum
        /// columns as SaleListData.
        /// </summary>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            condition = WrapCondition(condition);
            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            strSql.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");

            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLCR");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // info_client is joined only to show DESCRIPTION. A customer with no client row still
            // appears, with null CUSTFULLNAME; duplicate SHORTNAME rows repeat that customer's
            // fees in every sum.
            strSql.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            // C.[DESCRIPTION] must stay in the GROUP BY because it is selected. It splits no group
            // as long as each short name maps to one description.
            strSql.Append(" Group by F.CUSTOMERNAME,C.[DESCRIPTION] ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr + "");
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }
                JsonResponse jsonRes = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonRes)
                };

            }
            else
            {
                string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(sortstring))
                {
                    strSql.Append(" order by " + sortstring);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }
                List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
                CustomDbParamter parameter = new CustomDbParamter();
                parameter.ParameterName = "@sSQL";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strSql.ToString();
                parameterList.Add(parameter);

                DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

                string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
                return new ContentResult
                {
                    Content = json
                };
            }
        }
        #endregion

        #region 账单船期航次统计

        /// <summary>
        /// Gives one row per vessel and voyage pair with the same sums. The same vessel on two
        /// voyages yields two rows, and null values form their own group.
        /// </summary>
        public ContentResult VesselVoyListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            condition = WrapCondition(condition);

            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT B.VESSEL,B.VOYNO ");
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");

            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLCR");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            // Grouping and the default ORDER BY use the same two columns, so by default each
            // vessel's voyages are listed together.
            strSql.Append(" Group by B.VESSEL,B.VOYNO ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr + "");
                }
                else
                {
                    strSql.Append(" order by B.VESSEL,B.VOYNO");
                }
                JsonResponse jsonRes = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonRes)
                };
            }
            else
            {
                string sortstring = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

                if (!string.IsNullOrEmpty(sortstring))
                {
                    strSql.Append(" order by " + sortstring);
                }
                else
                {
                    strSql.Append(" order by B.VESSEL,B.VOYNO");
                }
                List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
                CustomDbParamter parameter = new CustomDbParamter();
                parameter.ParameterName = "@sSQL";
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.Value = strSql.ToString();
                parameterList.Add(parameter);

                DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

                string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
                return new ContentResult
                {
                    Content = json
                };
            }
        }
        #endregion

        #region 账单统计统计
        /// <summary>
        /// Returns grand totals over every fee that passes the filter and range, as one row, with
        /// no print mode. Without GROUP BY, SUM over zero rows is null and the outer isnull turns
        /// it into 0, so an empty match still yields a single row of zeros.
        /// </summary>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            condition = WrapCondition(condition);

            string perRange = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(perRange))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + perRange;
                }
                else
                {

                    condition = perRange;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS TTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS STLTTLCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN cast(round(ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0),2) as numeric(20,2)) ELSE 0 END),0) AS BALTTLCR");
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            //只统计一条数据，不需要排序
            List<CustomDbParamter> parameterList = new List<CustomDbParamter>();
            CustomDbParamter parameter = new CustomDbParamter();
            parameter.ParameterName = "@sSQL";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = strSql.ToString();
            parameterList.Add(parameter);

            DBDataSetResult result = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameterList, "Result_Set");

            // start and limit are passed as in the other actions, though the query returns only
            // one row.
            string json = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
            return new ContentResult
            {
                Content = json
            };
        }
        #endregion

        #region 租户查询范围获取
        /// <summary>
        /// 根据用户Gid计算权限范围，返回权限范围的SQL串
        /// </summary>
        /// <param name="tb">明细数据表</param>
        /// <param name="userid">当前用户GId</param>
        /// <param name="usercode">当前用户登录帐号</param>
        /// <param name="companyid">当前公司Id</param>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Returns the predicate that limits bills to what the user may see, or an empty string
            // for no limit. VISIBLERANGE of the user's 'modNoTotalreportRange' authority decides
            // it: '4', also kept when no row exists, gives 1=2; '3' allows bills whose B.OP or
            // B.SALE equals usercode; '2' allows the user's department; '1' allows the company
            // through B.Corpid.
            string perSql = "";
            StringBuilder userBu = new StringBuilder();
            userBu.Append("SELECT ");
            userBu.Append(" VISIBLERANGE,OPERATERANGE ");
            userBu.Append("  from VW_User_Authority ");
            userBu.Append("  where [NAME]='modNoTotalreportRange' and USERID=@USERID and ISDELETE=0");
            //可查看权限
            string visibitly = "4";
            //可操作权限
            string operate = "4";

            // CreateDatabase with no name opens the default configured database. The user id is
            // bound as @USERID, and a null id is sent as an empty string.
            Microsoft.Practices.EnterpriseLibrary.Data.Database LocalDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand userCmd = LocalDB.GetSqlStringCommand(userBu.ToString());
            LocalDB.AddInParameter(userCmd, "@USERID", DbType.String, userid ?? "");
            // Only the first row is read. If the user has several matching authority rows,
            // whichever the database returns first decides the range.
            using (IDataReader reader = LocalDB.ExecuteReader(userCmd))
            {
                while (reader.Read())
                {
                    visibitly = Convert.ToString(reader["VISIBLERANGE"]);
                    operate = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            //判断业务权限
            if (visibitly == "4")
            {
                //没有权限
                perSql = "1=2";
            }
            else if (visibitly == "3")
            {
                //个人数据权限
                perSql = " (B.OP='" + EscapeSql(usercode) + "' OR B.SALE='" + EscapeSql(usercode) + "')";
            }
            else if (visibitly == "2")
            {
                //部门数据权限
                if (tb == "index")
                {
                    //明细查询
                    CalbeRo.EntityDA.RangeDA rangeDA = new CalbeRo.EntityDA.RangeDA();
                    // Department range: GetDEPTNAME supplies this user's department name. Every
                    // user of the same company in that department is then listed, and each one's
                    // SHOWNAME is allowed in B.OP or B.SALE.
                    string deptname = rangeDA.GetDEPTNAME(userid);
                    StringBuilder strSql = new StringBuilder();
                    // COMPANYID and DEPTNAME are bound as parameters, and null values are sent as
                    // empty strings.
                    strSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                    DbCommand deptCmd = db.GetSqlStringCommand(strSql.ToString());
                    db.AddInParameter(deptCmd, "@COMPANYID", DbType.String, companyid ?? "");
                    db.AddInParameter(deptCmd, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (IDataReader reader = db.ExecuteReader(deptCmd))
                    {
                        // perSql is rebuilt from the returned names. Example: names A and B give
                        // (B.OP='A' OR B.SALE='A' or B.OP='B' OR B.SALE='B'), with the closing
                        // parenthesis added after the loop.
                        perSql = "";
                        while (reader.Read())
                        {
                            if (perSql == "")
                            {
                                // The first name opens the parenthesis. Each name passes through
                                // EscapeSql, so an apostrophe in a name is doubled inside its
                                // quoted literal.
                                perSql = " (B.OP='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                perSql = perSql + " or B.OP='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }

                        }
                        // With no department members perSql is still empty and becomes 1=2, so
                        // nothing is visible. Otherwise the OR chain is closed, so it ANDs as one
                        // unit with the client filter.
                        perSql = perSql == "" ? "1=2" : perSql + ")";
                        reader.Close();
                    }
                }
                else
                {
                    // For any tb other than "index" the department level uses the company
                    // predicate instead; every caller in this controller passes "index".
                    perSql = " UPPER(B.Corpid)='" + EscapeSql(companyid) + "'";//公司数据权限
                }
            }
            else if (visibitly == "1")
            {
                // The company predicate compares UPPER(B.Corpid) with companyid as given, with
                // single quotes doubled by EscapeSql.
                perSql = " UPPER(B.Corpid)='" + EscapeSql(companyid) + "'";//公司数据权限
            }
            // Any VISIBLERANGE other than '1' to '4', including an empty value, leaves perSql
            // empty, and callers then add no range to the WHERE clause.
            return perSql;
        }

        /// <summary>
        /// Doubles every single quote so the value stays one literal inside '...'. It adds no
        /// surrounding quotes, and a null value is returned as null, which string concatenation
        /// renders as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //条件加括号；括号或引号不配对、含语句分隔符或注释时返回不成立条件
        internal static string WrapCondition(string condition)
        {
            if (string.IsNullOrEmpty(condition)) return condition;
            int depth = 0;
            // quote holds the character that closes the current literal: a single or double quote
            // for strings, a closing square bracket for a bracketed name, and the null character
            // outside any literal.
            char quote = '\0';
            for (int i = 0; i < condition.Length; i++)
            {
                char c = condition[i];
                // Inside a literal nothing else is counted, so parentheses, semicolons or --
                // within quotes or brackets leave the result unaffected.
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        // A doubled closing character is an escaped one and keeps the literal
                        // open. In 'it''s' the second quote is skipped along with the first, and
                        // in [a]]b] the ]] pair stays inside the name.
                        if (i + 1 < condition.Length && condition[i + 1] == quote) i++;
                        else quote = '\0';
                    }
                    continue;
                }
                if (c == '\'' || c == '"') quote = c;
                else if (c == '[') quote = ']';
                else if (c == '(') depth++;
                else if (c == ')' && --depth < 0) return "1=2";
                else if (c == ';' || (i + 1 < condition.Length && ((c == '-' && condition[i + 1] == '-') || (c == '/' && condition[i + 1] == '*')))) return "1=2";
            }
            // An unclosed literal or an open parenthesis at the end also rejects: "name='x" and
            // "(a=1" both return 1=2.
            if (quote != '\0' || depth != 0) return "1=2";
            // Example: a=1 or b='x;y' passes, because its semicolon sits inside quotes, and comes
            // back as (a=1 or b='x;y').
            return "(" + condition + ")";
        }
        #endregion
    }
}
