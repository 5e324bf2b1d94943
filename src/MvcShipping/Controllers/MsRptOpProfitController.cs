/*
 * Serves profit report data for shipping bills, either as paged JSON or as printable SQL text.
 * Each list action first combines the caller's condition with a visibility filter from
 * GetRangDAStr, which it builds from the session's user id, show name and company id. It then
 * writes a SELECT over V_OP_BILL, left-joined to v_op_gain_sum_INV and, for the bill and customer
 * views, to info_client, with a different GROUP BY key per action. When printstr is "true" the
 * finished SQL comes back inside a JsonResponse without being run. Otherwise an ORDER BY is added,
 * the text goes through the sMsExesqlQry procedure, and RptHelper builds the JSON from start and
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Text.RegularExpressions;
using System.Web.Security;
using System.Web.Script.Serialization;
using CalbeRo.MvcShipping.Helper;
using System.Dynamic;
using CalbeRo.EntityDA;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.MvcShipping.Models.MsSysParamSet;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Controller with no fields; every action reads USERID, SHOWNAME and COMPANYID from Session on
    /// each request. The list actions share one sequence: check the condition, add the scope
    /// filter, build the SQL, then either return it for printing or run it.
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptOpProfitController : Controller
    {
        /// <summary>
        /// Returns the default view with no model attached.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 列表查询分页，明细查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // The condition goes through SqlCondition.Checked before the scope filter is added.
            // Whatever comes back is later placed after WHERE as written.
            condition = SqlCondition.Checked(condition);
            // Builds the visibility filter for this user. Missing session entries become empty
            // strings through Convert.ToString. An absent USERID therefore finds no authority row,
            // keeps range "4" and yields "1=2", which empties the report.
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The caller's condition is wrapped in parentheses so its own OR terms stay
                    // inside the AND with the filter. Example: "B.OP='a' or B.SALE='a'" with
                    // filter "1=2" becomes "(B.OP='a' or B.SALE='a') and 1=2", which returns
                    // nothing.
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    // With no caller condition, the filter alone becomes the WHERE clause. With an
                    // empty filter, the condition is left as it was.
                    condition = strSql;
                }
            }

            // Reads the PROFITRATEDR setting. Its PARAMVALUE decides whether the profit rate below
            // is divided by total debit or total credit.
            SysParamSet syphParamSet = MsSysParamSetDAL.GetData("PARAMNAME='PROFITRATEDR'");
            StringBuilder strHQL = new StringBuilder();
            // Produces one row per bill. Every plain bill column listed here must also appear in
            // the GROUP BY further down, so the two lists have to be edited together or SQL Server
            // rejects the query.
            strHQL.Append("SELECT B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // The customer's full name comes from info_client, matched on short name against
            // CUSTOMERNAME. A bill with no matching client row gets NULL here.
            strHQL.Append("C.[DESCRIPTION] AS CUSTFULLNAME, ");
            strHQL.Append("B.ETD,B.PKGS,B.CBM,B.NETWEIGHT");
            strHQL.Append(",B.OPDATE,B.ENTERP");
            // A CUSTOMDATE equal to 1900-01-01 is shown as an empty string. Other dates are
            // formatted with style 23 as yyyy-mm-dd, so this column reaches the client as text,
            // not as a date.
            strHQL.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            // FEESTATUS 1 maps to the locked label. Every other value, NULL included, falls to the
            // ELSE branch and gets the unlocked label.
            strHQL.Append(",case B.FEESTATUS when 1 then '锁定' else '未锁定' end as FEESTATUSREF");
            strHQL.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strHQL.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // Money columns are summed over every G row joined to the bill. When the left join
            // finds no G row, each SUM for that bill is NULL rather than 0.
            strHQL.Append(",SUM(G.RMBDR) RMBDR,SUM(G.RMBCR) RMBCR,SUM(G.STLRMBDR) STLRMBDR,SUM(G.STLRMBCR) STLRMBCR,SUM(G.USDDR) USDDR,SUM(G.USDCR) USDCR,");
            strHQL.Append("SUM(G.STLUSDDR) STLUSDDR,SUM(G.STLUSDCR) STLUSDCR,SUM(G.OTDR) OTDR,SUM(G.OTCR) OTCR,SUM(G.STLOTDR) STLOTDR,SUM(G.STLOTCR) STLOTCR,SUM(G.TTLDR) TTLDR,");
            strHQL.Append("SUM(G.TTLCR) TTLCR,SUM(G.STLTTLDR) STLTTLDR,SUM(G.STLTTLCR) STLTTLCR");
            // Profit is debit minus credit for the RMB, USD, OT and TTL groups, computed per
            // joined row and then summed. Example: TTLDR 1000 and TTLCR 800 give TTLPROFIT 200.
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            // Any PARAMVALUE other than "1" divides profit by total debit, and "1" divides by
            // total credit. With TTLDR 1000 and TTLCR 800, the default gives 200/1000*100 = 20.00
            // and the "1" setting gives 200/800*100 = 25.00.
            if (syphParamSet.PARAMVALUE != "1")
            {
                // The CASE returns 0 when the denominator sums to exactly 0, which avoids a
                // divide-by-zero error. str(...,10,2) rounds to two decimals in a 10-character
                // field, ltrim drops the leading padding, and the text is cast to NUMERIC(18,2). A
                // NULL denominator does not equal 0, so it takes the ELSE branch and yields NULL.
                strHQL.Append(", (CASE WHEN (SUM(G.TTLDR))= 0 THEN 0 ELSE CONVERT(NUMERIC(18,2),ltrim(str((SUM(G.TTLDR-G.TTLCR)) / (SUM(G.TTLDR)) * 100, 10, 2))) END) AS PROFITRATE");
            }
            else
                strHQL.Append(", (CASE WHEN (SUM(G.TTLCR))= 0 THEN 0 ELSE CONVERT(NUMERIC(18,2),ltrim(str((SUM(G.TTLDR-G.TTLCR)) / (SUM(G.TTLCR)) * 100, 10, 2))) END) AS PROFITRATE");
            // The NO columns are the unsettled part: each amount minus its STL counterpart.
            // Example: TTLDR 1000 with STLTTLDR 600 gives TTLNODR 400. The next append does the
            // same for the credit side.
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            // The NOTAX columns repeat the debit, credit and profit sums, using the G columns that
            // carry that prefix.
            strHQL.Append(",SUM(G.NOTAXRMBDR) NOTAXRMBDR,SUM(G.NOTAXRMBCR) NOTAXRMBCR,SUM(G.NOTAXUSDDR) NOTAXUSDDR,SUM(G.NOTAXUSDCR) NOTAXUSDCR,SUM(G.NOTAXOTDR) NOTAXOTDR");
            strHQL.Append(",SUM(G.NOTAXOTCR) NOTAXOTCR,SUM(G.NOTAXTTLDR) NOTAXTTLDR,SUM(G.NOTAXTTLCR) NOTAXTTLCR,SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT");
            strHQL.Append(",SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B "); 
            // The LEFT JOIN keeps bills that have no gain rows, so they still appear, with NULL
            // money columns.
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            strHQL.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=B.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The merged condition is appended as written, so it may refer to the B and C
                // aliases defined in this statement.
                strHQL.Append(" Where " + condition);
            }
            // Every non-aggregated column of the select list is repeated here. CUSTOMDATE and
            // FEESTATUS appear in raw form because their CASE expressions are computed from them.
            strHQL.Append(" GROUP BY B.BSNO, B.OPLB,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strHQL.Append("C.[DESCRIPTION] , ");
            strHQL.Append("B.ETD,B.PKGS,B.CBM,B.NETWEIGHT");
            strHQL.Append(",B.OPDATE,B.ENTERP");
            strHQL.Append(",B.CUSTOMDATE");
            strHQL.Append(",B.FEESTATUS");
            strHQL.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strHQL.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS"); 

            // Print mode returns the query without running it. It is ordered by sortstr taken as
            // raw SQL, or by customer, OPLB and newest CREATETIME first when sortstr is empty.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strHQL.Append(" order by " + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
                }

                // Message carries the merged condition, scope filter included, and Data carries
                // the full SQL text. Only the ORDER BY source differs from what grid mode would
                // run.
                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = condition,
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // In grid mode the order comes from the sort argument after
                // DatasetSort.Getsortstring, not from sortstr. An empty result falls back to the
                // same default order as print mode.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
                }

                // The whole statement travels as the single string parameter @sSQL to the
                // sMsExesqlQry procedure. The result table is named Result_Set, and the same name
                // is passed to RptHelper so it finds the rows.
                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters2 = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters2.Add(sqlParamters);
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters2, "Result_Set");
                // The SQL has no TOP or OFFSET, so start and limit reach only GetRptJsonResult.
                // Its JSON string is returned unchanged as the response content.
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            } 
        }

        /// <summary>
        /// 列表查询分页，客户分析
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Same scoping as the bill list: the checked condition is ANDed with the user's
            // visibility filter, or replaced by it when empty.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            // sBSTYPE is either empty or ",B.BSTYPE". It is spliced into both the select list and
            // the GROUP BY, so the two always agree.
            string sBSTYPE = "";
            SysParamSet sysParamSet = MsSysParamSetDAL.GetData("PARAMNAME='RPTPROFITBYBSTYPE'");
            // With RPTPROFITBYBSTYPE set to "1", each customer splits into one row per BSTYPE. Any
            // other value gives one row per customer short name and full name.
            if (sysParamSet.PARAMVALUE == "1")
            {
                sBSTYPE = ",B.BSTYPE";
            }

            
            StringBuilder strHQL = new StringBuilder();
            strHQL.Append("SELECT B.CUSTOMERNAME" + sBSTYPE);
            strHQL.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            // Bill counts and cargo quantities are aggregated per group next to the money columns.
            // Unlike the bill list, no PROFITRATE column is produced here.
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B  ");
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G ON (G.BSNO=B.BSNO)  ");
            strHQL.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=B.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            // The full name is part of the grouping because it is selected without an aggregate.
            // Removing it from either place makes SQL Server reject the query.
            strHQL.Append(" Group by B.CUSTOMERNAME,C.[DESCRIPTION] " + sBSTYPE);

            // Print ordering uses sortstr as written, defaulting to customer name. ORDER BY
            // follows GROUP BY, so its expressions may only use selected aliases or grouped
            // columns.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strHQL.Append(" order by " + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.CUSTOMERNAME");
                }

                // Message is the fixed completion text here, whereas the bill list returns the
                // merged condition in it.
                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering comes from the sort argument. When Getsortstring yields nothing,
                // customer name is the default.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.CUSTOMERNAME");
                }

                // Same execution path as the bill list: the SQL text is the only @sSQL input to
                // sMsExesqlQry, and Result_Set names the table.
                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                // Runs the built statement. The returned dataset result goes straight into the
                // paging helper on the next line.
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }
        /// <summary>
        /// 列表查询分页，业务人员统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Scope filter and caller condition are combined exactly as in the other list actions.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            // One row per salesperson and business source pair.
            StringBuilder strHQL = new StringBuilder();
            strHQL.Append("SELECT B.SALE, B.BSSOURCE");
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            // No client join is made here, so a condition that refers to the C alias fails in this
            // action.
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            strHQL.Append(" Group by B.SALE, B.BSSOURCE ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // Print ordering always leads with B.SALE and adds sortstr as further keys, so
                    // rows stay grouped by salesperson. Example: sortstr "TTLPROFIT DESC" gives
                    // "order by B.SALE,TTLPROFIT DESC".
                    strHQL.Append(" order by B.SALE," + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.SALE, B.BSSOURCE");
                }

                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering does not add the B.SALE prefix; a non-empty strsort replaces the
                // default entirely.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.SALE, B.BSSOURCE");
                }

                // Packs the statement into the @sSQL input parameter expected by sMsExesqlQry.
                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }

        /// <summary>
        /// Rolls up bills by sales department, one row per B.SALEDEPT, using the same filter, print
        /// and grid flow as the salesperson rollup.
        /// </summary>
        public ContentResult DeptListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Checked condition and the user's visibility filter are merged before the SQL is
            // built.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            StringBuilder strHQL = new StringBuilder();
            // Only the department is selected as the key, so each department appears once with its
            // bill count, quantities and money totals.
            strHQL.Append("SELECT B.SALEDEPT ");
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            // Only the gain view is joined; conditions that name the client alias C cannot be used
            // with this action.
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            strHQL.Append(" Group by B.SALEDEPT ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // Print ordering leads with B.SALEDEPT and appends sortstr as secondary keys.
                    // Without sortstr, department alone orders the rows.
                    strHQL.Append(" order by B.SALEDEPT," + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.SALEDEPT");
                }

                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering uses the converted sort argument as the whole ORDER BY, or
                // department when it is empty.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.SALEDEPT");
                }

                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                // Runs the department query through sMsExesqlQry; the table name must match the
                // one given to GetRptJsonResult.
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }
        /// <summary>
        /// 列表查询分页，操作人员统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult OpListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Same scoping as the other actions: user filter ANDed onto the checked condition.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            StringBuilder strHQL = new StringBuilder();
            // One row per operator and BSTYPE pair, so an operator with several business types
            // appears on several rows.
            strHQL.Append("SELECT B.OP, B.BSTYPE");
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            // Both key columns are grouped because both are selected without an aggregate.
            strHQL.Append(" Group by B.OP, B.BSTYPE ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // Unlike the salesperson and department rollups, sortstr here replaces the
                    // default order rather than following the grouping key.
                    strHQL.Append(" order by " + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.OP, B.BSTYPE");
                }

                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering from the sort argument, defaulting to operator then BSTYPE.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.OP, B.BSTYPE");
                }

                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                // Executes the operator rollup; paging and JSON shaping happen in RptHelper.
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }
        /// <summary>
        /// 列表查询分页，客户来源统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult BsSourceListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Checked condition merged with the visibility filter, as in every list action here.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            StringBuilder strHQL = new StringBuilder();
            // One row per business source, the coarsest of the source rollups.
            strHQL.Append("SELECT B.BSSOURCE");
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            // Grouping by BSSOURCE alone merges every detail value under its source; the detail
            // rollup below splits them.
            strHQL.Append(" Group by B.BSSOURCE ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // Print ordering uses sortstr as written, or source when it is empty.
                    strHQL.Append(" order by " + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.BSSOURCE");
                }
 
                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering comes from the sort argument, defaulting to source.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.BSSOURCE");
                }

                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                // Runs the source rollup through sMsExesqlQry with the SQL as @sSQL.
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }

        /// <summary>
        /// 列表查询分页，客户来源明细统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult BsSourceDetailListData(int start, int limit, string condition, string sort, string printstr,string sortstr)
        {
            // Condition and visibility filter are combined the same way as in the other actions.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            StringBuilder strHQL = new StringBuilder();
            // One row per business source and source detail pair, so the rows nest under each
            // value of the source rollup.
            strHQL.Append("SELECT B.BSSOURCE,B.BSSOURCEDETAIL");
            strHQL.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strHQL.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.RMBDR) AS RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) AS STLRMBDR,SUM(G.STLRMBCR) AS STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) AS STLUSDDR,SUM(G.STLUSDCR) AS STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) AS STLOTDR,SUM(G.STLOTCR) AS STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) AS STLTTLDR,SUM(G.STLTTLCR) AS STLTTLCR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            // Both columns are grouped because both are selected as keys.
            strHQL.Append(" Group by B.BSSOURCE,B.BSSOURCEDETAIL ");

            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // sortstr replaces the default order completely in print mode.
                    strHQL.Append(" order by " + sortstr);
                }
                else
                {
                    strHQL.Append(" order by B.BSSOURCE,B.BSSOURCEDETAIL");
                }

                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid ordering comes from the sort argument, defaulting to source then detail.
                string strsort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strHQL.Append(" order by " + strsort);
                }
                else
                {
                    strHQL.Append(" order by B.BSSOURCE,B.BSSOURCEDETAIL");
                }

                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                // Executes the detail rollup and hands the dataset result to the paging helper.
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }

        /// <summary>
        ///合计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort,string printstr)
        {
            // Totals use the same merged condition as the lists, so they match the rows the user
            // may see.
            condition = SqlCondition.Checked(condition);
            string strSql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strSql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strSql;
                }
                else
                {
                    condition = strSql;
                }
            }

            StringBuilder strHQL = new StringBuilder();
            // Builds a single totals row across all filtered bills.
            strHQL.Append("SELECT ");
            // COUNT(DISTINCT B.BSNO) counts each bill once even when it joins to several G rows,
            // while the SUMs run over every joined row.
            strHQL.Append("COUNT(DISTINCT B.BSNO) AS BLCOUNT,SUM(G.RMBDR) as RMBDR,SUM(G.RMBCR) AS RMBCR,SUM(G.STLRMBDR) STLRMBDR,SUM(G.STLRMBCR) STLRMBCR,SUM(G.USDDR) AS USDDR,SUM(G.USDCR) AS USDCR,SUM(G.STLUSDDR) STLUSDDR,SUM(G.STLUSDCR) STLUSDCR,SUM(G.OTDR) AS OTDR,SUM(G.OTCR) AS OTCR,SUM(G.STLOTDR) STLOTDR,SUM(G.STLOTCR) STLOTCR,SUM(G.TTLDR) AS TTLDR,SUM(G.TTLCR) AS TTLCR,SUM(G.STLTTLDR) STLTTLDR,SUM(G.STLTTLCR) STLTTLCR");
            strHQL.Append(",SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.TEU) AS TEU,SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strHQL.Append(",SUM(G.USDDR-G.USDCR) AS USDPROFIT,SUM(G.RMBDR-G.RMBCR) AS RMBPROFIT,SUM(G.OTDR-G.OTCR) AS OTPROFIT,SUM(G.TTLDR-G.TTLCR) AS TTLPROFIT ");
            strHQL.Append(",SUM(G.RMBDR-G.STLRMBDR) AS RMBNODR,SUM(G.USDDR-G.STLUSDDR) AS USDNODR,SUM(G.OTDR-G.STLOTDR) AS OTNODR,SUM(G.TTLDR-G.STLTTLDR) AS TTLNODR");
            strHQL.Append(",SUM(G.RMBCR-G.STLRMBCR) AS RMBNOCR,SUM(G.USDCR-G.STLUSDCR) AS USDNOCR,SUM(G.OTCR-G.STLOTCR) AS OTNOCR,SUM(G.TTLCR-G.STLTTLCR) AS TTLNOCR");
            strHQL.Append(",SUM(G.NOTAXRMBDR) AS NOTAXRMBDR,SUM(G.NOTAXRMBCR) AS NOTAXRMBCR,SUM(G.NOTAXUSDDR) AS NOTAXUSDDR,SUM(G.NOTAXUSDCR) AS NOTAXUSDCR,SUM(G.NOTAXOTDR) AS NOTAXOTDR,SUM(G.NOTAXOTCR) AS NOTAXOTCR,SUM(G.NOTAXTTLDR) AS NOTAXTTLDR,SUM(G.NOTAXTTLCR) AS NOTAXTTLCR");
            strHQL.Append(",SUM(G.NOTAXUSDDR-G.NOTAXUSDCR) AS NOTAXUSDPROFIT,SUM(G.NOTAXRMBDR-G.NOTAXRMBCR) AS NOTAXRMBPROFIT,SUM(G.NOTAXOTDR-G.NOTAXOTCR) AS NOTAXOTPROFIT,SUM(G.NOTAXTTLDR-G.NOTAXTTLCR) AS NOTAXTTLPROFIT ");
            strHQL.Append(" FROM V_OP_BILL B ");
            strHQL.Append("LEFT JOIN v_op_gain_sum_INV G  ON (G.BSNO=B.BSNO)  ");
            // With no GROUP BY the query always returns exactly one row. If nothing matches,
            // BLCOUNT is 0 and every SUM is NULL.
            if (!string.IsNullOrEmpty(condition))
            {
                strHQL.Append(" Where " + condition);
            }
            // Print mode returns the SQL with no ORDER BY, since a single totals row needs none.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")//打印
            {
                var textresult = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strHQL.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(textresult)
                };
            }
            else
            {
                // Grid mode runs the totals query through sMsExesqlQry with the statement as
                // @sSQL, the same as the list actions.
                List<HcUtility.Comm.CustomDbParamter> lstSqlParamters = new List<HcUtility.Comm.CustomDbParamter>();
                HcUtility.Comm.CustomDbParamter sqlParamters = new HcUtility.Comm.CustomDbParamter();
                sqlParamters.ParameterName = "@sSQL";
                sqlParamters.DbType = System.Data.DbType.String;
                sqlParamters.Direction = System.Data.ParameterDirection.Input;
                sqlParamters.Value = strHQL.ToString();
                lstSqlParamters.Add(sqlParamters);
                HcUtility.Comm.DBDataSetResult datasetResult = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstSqlParamters, "Result_Set");
                // start and limit are still passed to the helper even though the result holds one
                // row.
                string resultStr = CalbeRo.Areas.RptMng.Comm.RptHelper.GetRptJsonResult(start, limit, datasetResult, "Result_Set", true, null, "");
                return new ContentResult
                {
                    Content = resultStr
                };
            }
        }

        #region 权限控制
        /// <summary>
        /// 权限限制
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static String GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Builds the WHERE fragment that limits which bills the user may see. An empty return
            // means callers add no restriction.
            string strSql = "";
            StringBuilder strRange = new StringBuilder();
            strRange.Append("SELECT ");
            strRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strRange.Append("  from VW_User_Authority ");
            // Looks up the user's row for the modProfitreportRange authority item, ignoring rows
            // flagged as deleted.
            strRange.Append("  where [NAME]='modProfitreportRange' and USERID=@USERID and ISDELETE=0");
            // Range "4" is the default when no authority row exists, and it hides every bill.
            string strVISIBLERANGE = "4";
            string strOPERATERANGE = "4";
            // Uses the default database from Enterprise Library configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strRange.ToString());
            // The user id is bound as a parameter; a null id is sent as an empty string.
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            // The using block disposes the reader even if reading throws.
            using (System.Data.IDataReader reader = db.ExecuteReader(cmdRange))
            {
                // Only the first row counts: break stops after it, so further authority rows for
                // the same user are ignored.
                while (reader.Read())
                {
                    strVISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    strOPERATERANGE = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            // Ranges map as follows: "4" shows nothing, "3" own bills, "2" own department's bills,
            // "1" the whole company. Any other value returns an empty fragment.
            if (strVISIBLERANGE == "4")
            {
                // 1=2 is never true, so the report comes back empty.
                strSql = "1=2";
            }
            else if (strVISIBLERANGE == "3")
            {
                // Range 3: bills where the user's show name is the operator or the salesperson,
                // with single quotes in the name doubled first.
                strSql = " (B.OP='" + EscapeSqlValue(usercode) + "' OR B.SALE='" + EscapeSqlValue(usercode) + "')";
            }
            else if (strVISIBLERANGE == "2")
            {
                // Range 2 with tb "index" expands to every user of the same company and
                // department.
                if (tb == "index")
                {
                    RangeDA instfo = new RangeDA();
                    // The department name is looked up by user id through RangeDA.
                    string deptname = instfo.GetDEPTNAME(userid);
                    StringBuilder strHQL = new StringBuilder();
                    // Selects show names of users linked to companyid through user_company and to
                    // deptname through user_baseinfo. Both values are bound as parameters.
                    strHQL.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database db1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmdDept = db1.GetSqlStringCommand(strHQL.ToString());
                    db1.AddInParameter(cmdDept, "@COMPANYID", DbType.String, companyid ?? "");
                    db1.AddInParameter(cmdDept, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (System.Data.IDataReader reader1 = db1.ExecuteReader(cmdDept))
                    {
                        // Starts empty so the loop can tell the first name from later ones.
                        strSql = "";
                        while (reader1.Read())
                        {
                            string showName = EscapeSqlValue(Convert.ToString(reader1["SHOWNAME"]));
                            if (strSql == "")
                            {
                                // The first member opens the parenthesis that groups all OR terms,
                                // so the caller's AND applies to the whole list.
                                strSql = " (B.OP='" + showName + "' OR B.SALE='" + showName + "'";
                            }
                            else
                            {
                                // Each further member is ORed on. Example: members u1 and u2 give
                                // " (B.OP='u1' OR B.SALE='u1' or B.OP='u2' OR B.SALE='u2')".
                                strSql = strSql + " or B.OP='" + showName + "' OR B.SALE='" + showName + "'";
                            }
                        }
                        // A department with no members leaves the fragment empty, which becomes
                        // 1=2; otherwise the closing parenthesis is added.
                        strSql = strSql == "" ? "1=2" : strSql + ")";
                        reader1.Close();
                    }
                }
                else
                {
                    // For any tb other than "index", range 2 falls back to the company filter.
                    strSql = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";

                }
            }
            else if (strVISIBLERANGE == "1")
            {
                // Range 1: every bill of the company. Only B.Corpid is upper-cased; companyid is
                // compared as given after quote doubling.
                strSql = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
            }

            // Returns the fragment. Callers AND it onto their condition only when it is non-empty.
            return strSql;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted literal, for example a'b
        /// becomes a''b. A null value gives an empty string, which then matches only empty column
        /// values.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
    }
}
