/*
 * Serves the data behind a fee settlement status report: four list actions build T-SQL text over
 * CH_FEE_DO detail rows joined to CH_FEE, the V_OP_BILL view and ch_fee_settlement. Each action
 * first passes the client's condition through SqlCondition.Checked, then ANDs on a row-range
 * predicate that GetRangDAStr builds from the session's user id, show name and company id. When
 * printstr is "true" the finished SQL text is returned in a JsonResponse without being run.
 * Otherwise it is sent as the @sSQL parameter to the stored procedure sMsExesqlQry, and
 * RptHelper.GetRptJsonResult pages the result with start and limit. GetSqlStr returns only the
 * merged condition, and no state is shared between requests.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using System.Data;
using System.Data.Common;
using CalbeRo.EntityDA;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// The actions read Session USERID, SHOWNAME and COMPANYID through Convert.ToString, so a
    /// missing value arrives as an empty string rather than null.
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptFeeSettleStatusController : Controller
    {
        //GET: /MsRptFeeSettleStatus/

        public ActionResult Index()
        {

            // Only renders the view; the grids load their rows through the list actions below.
            return View();
        }


        /// <summary>
        /// 帐单主表
        /// </summary> 
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Only the client part goes through SqlCondition.Checked; the range predicate is added
            // after that call.
            condition = SqlCondition.Checked(condition);
            // Passing "index" selects the department branch in GetRangDAStr when the user's
            // visible range is "2".
            string rangdastr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // An empty range string, which GetRangDAStr returns for range values other than 1 to
            // 4, leaves the client condition as the only filter.
            if (!string.IsNullOrEmpty(rangdastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The parentheses stop an OR in the client condition from escaping the range
                    // filter, e.g. "a=1 or b=2" becomes "(a=1 or b=2) and  (B.OP='x' OR
                    // B.SALE='x')".
                    condition = "(" + condition + ") and " + rangdastr;
                }
                else
                {
                    condition = rangdastr;
                }
            }

            // Builds one row per business number and settlement bill, with D.ORIGAMOUNT summed
            // into six columns: FEETYPE 1 feeds the ...DR columns, FEETYPE 2 the ...CR columns,
            // each split into RMB, USD and other currencies.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append(" SELECT B.BSNO,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC ");
            // A date equal to 1900-01-01 midnight is shown as an empty string, and any other date
            // is formatted by CONVERT style 23 as yyyy-mm-dd.
            strSql.Append(" ,case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD ");
            strSql.Append(" ,case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP ");
            strSql.Append(" ,case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE ");
            strSql.Append(" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID ");
            strSql.Append(" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS ");
            // A FEESTATUS of 1 gives 锁定, and every other value, NULL included, falls to the ELSE
            // branch and gives 未锁定.
            strSql.Append(" ,(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF   ");
            // Example: FEETYPE 1 RMB rows of 100 and NULL, plus a FEETYPE 1 USD row of 50, give
            // RMBDR 100 and USDDR 50, because the inner ISNULL turns NULL into 0.
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1 THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS USDCR ");
            // A NULL ORIGCURRENCY matches neither 'RMB' nor 'USD', and NOT IN on NULL is not true,
            // so such amounts are counted in none of the six columns.
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTCR ");
            // SETTLETIME and BILLNO are also grouped on, so one business number yields several
            // rows when its detail rows point to different settlement bills.
            strSql.Append(" ,s.SETTLETIME,s.BILLNO ");
            strSql.Append("  FROM CH_FEE_DO D  ");
            strSql.Append("  LEFT JOIN ch_fee f on f.gid=D.feeid  ");
            // The inner join drops detail rows whose BSNO has no row in V_OP_BILL.
            strSql.Append("  INNER JOIN V_OP_BILL B ON (B.BSNO=D.BSNO)   ");
            // Settlement is left-joined on D.BILLNO, so an unsettled detail row still counts, with
            // NULL SETTLETIME and BILLNO.
            strSql.Append("  left JOIN ch_fee_settlement s ON (s.BILLNO=D.BILLNO)   ");
            // Only these CATEGORY values enter any of the four reports; the same filter is
            // repeated in each query and must be kept in step.
            strSql.Append(" Where D.CATEGORY in(1,2,3,8,9) ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The condition may use aliases D, f, B and s. The range predicate relies on alias
                // B (OP, SALE, Corpid), so that alias must stay on V_OP_BILL.
                strSql.Append(" AND " + condition);
            }
            // Every non-aggregated SELECT column must appear here; a column added above without
            // being added to this list makes the statement fail.
            strSql.Append(" GROUP BY B.BSNO,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC ");
            strSql.Append(" , B.ETD,B.OPDATE,B.ENTERP,B.CUSTOMDATE,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE ");
            strSql.Append(" , B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,s.SETTLETIME,s.BILLNO ");

            // Print path: the ORDER BY comes from sortstr as given, and the SQL text itself goes
            // back as Data without running. start and limit play no part here.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    strSql.Append(" order by B.CUSTOMERNAME,B.OPDATE,B.MBLNO ");
                }
                JsonResponse jsonresult = new JsonResponse();
                jsonresult.Success = true;
                jsonresult.Message = "完成";
                jsonresult.Data = strSql.ToString();
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonresult)
                };
            }
            // Grid path: the grid's sort parameter is turned into an ORDER BY list by
            // DatasetSort.Getsortstring, and an empty result falls back to the default order.
            string stringSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(stringSort))
            {
                strSql.Append(" order by " + stringSort);
            }
            else
            {
                strSql.Append(" order by B.CUSTOMERNAME,B.OPDATE,B.MBLNO ");
            }
            // The whole statement travels as one string parameter, @sSQL, to sMsExesqlQry, which
            // runs it on the server.
            List<CustomDbParamter> _sqlParams = new List<CustomDbParamter>();
            CustomDbParamter _sqlParam = new CustomDbParamter();
            _sqlParam.ParameterName = "@sSQL";
            _sqlParam.DbType = DbType.String;
            _sqlParam.Direction = ParameterDirection.Input;
            _sqlParam.Value = strSql.ToString();
            _sqlParams.Add(_sqlParam);

            // The result table is named Result_Set, and GetRptJsonResult is told the same name so
            // it can find it.
            DBDataSetResult ResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", _sqlParams, "Result_Set");
            // RptHelper applies the start/limit window to the returned rows and serializes them to
            // JSON.
            string Json = RptHelper.GetRptJsonResult(start, limit, ResultSet, "Result_Set", true, null, "");
            return new ContentResult()
            {
                Content = Json
            };
        }

        /// <summary>
        /// 得到BSWHERE语句
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetSqlStr(string condition)
        {
            // Applies the same merge as the list actions and returns only the resulting WHERE
            // fragment. The fragment can be "1=2" when the user has range "4".
            condition = SqlCondition.Checked(condition);
            string rangdastr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangdastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangdastr;
                }
                else
                {
                    condition = rangdastr;
                }
            }
            // Data holds the condition string, which may be empty when neither a client condition
            // nor a range predicate applies.
            JsonResponse jsonresult = new JsonResponse();
            jsonresult.Success = true;
            jsonresult.Message = "完成";
            jsonresult.Data = condition;
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonresult)
            };
        }

        /// <summary>
        /// 帐单明细
        /// </summary> 
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult FeeListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Returns one row per detail row with its fee and bill columns; unlike BsListData,
            // nothing is grouped or summed.
            condition = SqlCondition.Checked(condition);
            string rangdastr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangdastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangdastr;
                }
                else
                {
                    condition = rangdastr;
                }
            }
            // SETTLEMENT carries D.ORIGAMOUNT, the detail row's amount, next to F.AMOUNT from the
            // fee itself.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT B.BSNO, B.OPLB,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strSql.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strSql.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            strSql.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            strSql.Append(",F.GID,F.FEETYPE,F.FEENAME,F.FEEDESCRIPTION,F.CUSTOMERNAME AS CUSTNAME,F.UNIT,F.UNITPRICE,F.QUANTITY,F.AMOUNT,F.CURRENCY,F.EXCHANGERATE");
            strSql.Append(",F.TAXRATE,F.NOTAXAMOUNT,F.ACCTAXRATE,F.REMARK,D.ORIGAMOUNT SETTLEMENT,F.INVOICE,F.ORDERAMOUNT,F.ORDERINVOICE,F.ENTEROPERATOR,F.FEESTATUS");
            // The status and type names come from correlated lookups on tSysEnumValue with LangId
            // 0. A code with no enum row yields NULL rather than dropping the row.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=F.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=F.FeeType) as FeeType_Ref");
            strSql.Append(" ,s.SETTLETIME,s.BILLNO ");
            strSql.Append(" FROM CH_FEE_DO D ");
            // Detail rows are left-joined to CH_FEE, but the bill join below uses F.BSNO.
            strSql.Append(" left join CH_FEE F on F.GID=D.FEEID ");
            // Because this inner join uses F.BSNO, a detail row with no CH_FEE row gets a NULL
            // BSNO and is dropped, even though the join above is a LEFT join.
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO) ");
            strSql.Append("  left JOIN ch_fee_settlement s ON (s.BILLNO=D.BILLNO)   ");
            strSql.Append(" Where D.CATEGORY in(1,2,3,8,9) ");
            // Unlike BsListData, no GROUP BY follows the WHERE, so the ORDER BY is appended
            // directly after the condition.
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    // The default order starts with the fee's customer, F.CUSTOMERNAME, not the
                    // bill's customer.
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE,B.MBLNO");
                }
                JsonResponse jsonresult = new JsonResponse();
                jsonresult.Success = true;
                jsonresult.Message = "完成";
                jsonresult.Data = strSql.ToString();
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonresult)
                };
            }
            // The sort handling matches BsListData: a converted grid sort when present, otherwise
            // the default order.
            string stringSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(stringSort))
            {
                strSql.Append(" order by " + stringSort);
            }
            else
            {
                strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE,B.MBLNO");
            }
            List<CustomDbParamter> _sqlParams = new List<CustomDbParamter>();
            CustomDbParamter _sqlParam = new CustomDbParamter();
            _sqlParam.ParameterName = "@sSQL";
            _sqlParam.DbType = DbType.String;
            _sqlParam.Direction = ParameterDirection.Input;
            _sqlParam.Value = strSql.ToString();
            _sqlParams.Add(_sqlParam);

            DBDataSetResult ResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", _sqlParams, "Result_Set");
            string Json = RptHelper.GetRptJsonResult(start, limit, ResultSet, "Result_Set", true, null, "");
            return new ContentResult()
            {
                Content = Json
            };
        }

        /// <summary>
        /// 客户结算统计
        /// </summary> 
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Totals settled amounts per fee customer with the same six currency and fee-type sums
            // as BsListData.
            condition = SqlCondition.Checked(condition);
            string rangdastr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangdastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangdastr;
                }
                else
                {
                    condition = rangdastr;
                }
            }
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Detail rows with no CH_FEE match have a NULL F.CUSTOMERNAME and are summed together
            // in a single NULL-named group.
            strSql.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBCR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLUSDDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLUSDCR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLOTDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLOTCR ");
            strSql.Append(" FROM CH_FEE_DO D ");
            strSql.Append(" left join CH_FEE F on F.GID=D.FEEID ");
            // This query joins the bill on D.BSNO, as BsListData does, so the CH_FEE left join
            // here does not drop rows.
            strSql.Append("INNER JOIN V_OP_BILL B ON (B.BSNO=D.BSNO)  ");
            strSql.Append("  left JOIN ch_fee_settlement s ON (s.BILLNO=D.BILLNO)   ");
            strSql.Append(" Where D.CATEGORY in(1,2,3,8,9) ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            // The GROUP BY must come after the WHERE and condition and before any ORDER BY, which
            // is why it is appended at this point.
            strSql.Append(" Group by F.CUSTOMERNAME ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    // On the print path, any sortstr must reference CUSTNAME, F.CUSTOMERNAME or
                    // the aggregate aliases, since only those exist after grouping.
                    strSql.Append(" order by F.CUSTOMERNAME ");
                }
                JsonResponse jsonresult = new JsonResponse();
                jsonresult.Success = true;
                jsonresult.Message = "完成";
                jsonresult.Data = strSql.ToString();
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonresult)
                };
            }
            // A grid sort likewise has to name columns that exist after grouping.
            string stringSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(stringSort))
            {
                strSql.Append(" order by " + stringSort);
            }
            else
            {
                strSql.Append(" order by F.CUSTOMERNAME");
            }
            List<CustomDbParamter> _sqlParams = new List<CustomDbParamter>();
            CustomDbParamter _sqlParam = new CustomDbParamter();
            _sqlParam.ParameterName = "@sSQL";
            _sqlParam.DbType = DbType.String;
            _sqlParam.Direction = ParameterDirection.Input;
            _sqlParam.Value = strSql.ToString();
            _sqlParams.Add(_sqlParam);

            DBDataSetResult ResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", _sqlParams, "Result_Set");
            string Json = RptHelper.GetRptJsonResult(start, limit, ResultSet, "Result_Set", true, null, "");
            return new ContentResult()
            {
                Content = Json
            };
        }

        /// <summary>
        /// 总结算统计
        /// </summary> 
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            // Grand totals over every detail row the filters allow. There is no GROUP BY, no print
            // path and no ORDER BY.
            condition = SqlCondition.Checked(condition);
            string rangdastr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangdastr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + rangdastr;
                }
                else
                {
                    condition = rangdastr;
                }
            }
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // An aggregate query without GROUP BY returns exactly one row even when nothing
            // matches, and the outer isnull turns those NULL sums into 0.
            strSql.Append("SELECT ");
            strSql.Append(" isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBCR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLUSDDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLUSDCR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=1  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLOTDR ");
            strSql.Append(" ,isnull(SUM(CASE WHEN D.FEETYPE=2  THEN (CASE WHEN D.ORIGCURRENCY not in('RMB','USD') THEN ISNULL(D.ORIGAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS STLOTCR ");
            strSql.Append(" FROM CH_FEE_DO D ");
            strSql.Append(" left join CH_FEE F on F.GID=D.FEEID ");
            strSql.Append("INNER JOIN V_OP_BILL B ON (B.BSNO=D.BSNO)  ");
            strSql.Append("  left JOIN ch_fee_settlement s ON (s.BILLNO=D.BILLNO)   ");
            strSql.Append(" Where D.CATEGORY in(1,2,3,8,9) ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            List<CustomDbParamter> _sqlParams = new List<CustomDbParamter>();
            CustomDbParamter _sqlParam = new CustomDbParamter();
            _sqlParam.ParameterName = "@sSQL";
            _sqlParam.DbType = DbType.String;
            _sqlParam.Direction = ParameterDirection.Input;
            _sqlParam.Value = strSql.ToString();
            _sqlParams.Add(_sqlParam);

            DBDataSetResult ResultSet = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", _sqlParams, "Result_Set");
            // Paging still runs through RptHelper, over a single-row set.
            string Json = RptHelper.GetRptJsonResult(start, limit, ResultSet, "Result_Set", true, null, "");
            return new ContentResult()
            {
                Content = Json
            };
        }

        /// <summary>
        /// 根据用户取数据范围
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Builds the SQL predicate on alias B that limits report rows to what the user may
            // see, based on the first VISIBLERANGE found for this report's authority entry.
            string DAstr = "";
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // The entry name is fixed for this report, and the user id is bound as a parameter
            // instead of being spliced into the text.
            strSql.Append("  where [NAME]='modNoTotalreportRange' and USERID=@USERID and ISDELETE=0");
            //判断是否配置了客户资料数据权限
            string VisibleRange = "4";
            string perationRange = "4";
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = _db.GetSqlStringCommand(strSql.ToString());
            // A null user id is bound as an empty string.
            _db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (System.Data.IDataReader dr = _db.ExecuteReader(cmd))
            {
                // Only the first row is used; the break leaves any further rows unread.
                while (dr.Read())
                {
                    // A NULL VISIBLERANGE converts to an empty string, which matches no branch
                    // below and so applies no restriction.
                    VisibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    perationRange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            // "1=2" is always false, so any query that ANDs it in returns no rows.
            if (VisibleRange == "4")
            {
                //没有权限
                DAstr = "1=2";
                return DAstr;
            }
            // Only bills where the user's show name is the OP or the SALE. usercode comes from
            // Session SHOWNAME in every caller here.
            if (VisibleRange == "3")
            {
                //只能看自己的
                DAstr = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                return DAstr;
            }
            if (VisibleRange == "2")
            {
                // For "index", the filter covers everyone in the user's department within the
                // given company; any other tb value falls back to the company filter.
                if (tb == "index")
                {
                    //获取用户部门
                    RangeDA _da = new RangeDA();
                    string deptname = _da.GetDEPTNAME(userid);
                    System.Text.StringBuilder strSql1 = new System.Text.StringBuilder();
                    // Collects the show names of users who belong to the company and whose
                    // department name equals the current user's department.
                    strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database _db1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmd1 = _db1.GetSqlStringCommand(strSql1.ToString());
                    _db1.AddInParameter(cmd1, "@COMPANYID", DbType.String, companyid ?? "");
                    _db1.AddInParameter(cmd1, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (System.Data.IDataReader dr1 = _db1.ExecuteReader(cmd1))
                    {
                        DAstr = "";
                        while (dr1.Read())
                        {
                            if (DAstr == "")
                            {
                                // The first name opens the parenthesis, and each later name adds
                                // two more OR terms. For names A and B the result is " (B.OP='A'
                                // OR B.SALE='A' or B.OP='B' OR B.SALE='B')".
                                DAstr = " (B.OP='" + SqlQuote(Convert.ToString(dr1["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr1["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                DAstr = DAstr + " or B.OP='" + SqlQuote(Convert.ToString(dr1["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr1["SHOWNAME"])) + "'";
                            }
                        }
                        // The closing parenthesis is added only when at least one name was found;
                        // no matching users gives "1=2".
                        DAstr = DAstr == "" ? "1=2" : DAstr + ")";
                        dr1.Close();
                    }
                }
                else
                {
                    // Restricts rows to bills whose Corpid, in upper case, equals the company id.
                    DAstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            // Range "1" applies the same company filter as the non-index case of range "2".
            if (VisibleRange == "1")
            {
                //本公司
                DAstr = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
            }
            // Any VisibleRange other than 1 to 4 leaves DAstr empty, and callers then skip the
            // range merge entirely.
            return DAstr;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a T-SQL string literal, e.g. O'Neil
        /// becomes O''Neil; null is treated as an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
