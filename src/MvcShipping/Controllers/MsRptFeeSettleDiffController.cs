/*
 * Serves the fee settlement difference report: each list action builds a SQL SELECT over the fee
 * views joined to V_OP_BILL (alias B), then either returns the SQL text itself (print mode) or
 * runs it and returns paged JSON. Every action first passes the client condition through
 * ApplyRange. ApplyRange combines it with a visibility predicate that GetRangDAStr derives from
 * the session user's 'modNoTotalreportRange' authority row. Query execution always goes through
 * the stored procedure sMsExesqlQry, which takes the whole statement as one string.
 * RptHelper.GetRptJsonResult then shapes the dataset for the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using System.Data;
using System.Data.Common;
using HcUtility.Comm;
using CalbeRo.Models;
using CalbeRo.Areas.RptMng.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using HcUtility;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 费用结算差异表
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptFeeSettleDiffController : Controller
    {
        /// <summary>
        /// 费用结算差异表初始化界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index() 
        {
            // Renders the report page; all data is fetched afterwards by the list actions below.
            return View();
        }

        /// <summary>
        /// 获取订舱单主信息列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        ///<param name="printstr"></param>
        ///<param name="sortstr"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort,string printstr,string sortstr)
        {
            // Produces one row per bill, settlement customer and settle time, with that group's
            // RATEDIFF summed; a bill whose fees go to two customers therefore appears twice.
            var strSql = new StringBuilder();

            strSql.Append(@"SELECT B.BSNO,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");

            // Dates equal to the 1900-01-01 value render as an empty string; other dates use
            // CONVERT style 23, giving yyyy-mm-dd text such as 2020-05-01.
            strSql.Append(@"case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strSql.Append(@",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strSql.Append(@",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");

            strSql.Append(@",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(@",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");

            // Only FEESTATUS 1 shows '锁定'; any other value, including NULL, falls to the ELSE
            // branch and shows '未锁定'.
            strSql.Append(@",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");

            strSql.Append(@",F.SETTLETIME,F.CUSTOMERNAME as CUSTNAME,SUM(F.RATEDIFF) AS RATEDIFF ");

            strSql.Append(" FROM v_fee_rate F ");

            // INNER JOIN keeps only fee rows whose BSNO has a bill in V_OP_BILL, so the B-based
            // range predicate always has a bill to test.
            strSql.Append(@" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");

            // Must run before the WHERE is appended, because the range predicate is ANDed into the
            // same condition string.
            condition = ApplyRange(condition);

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }

            // SQL Server requires every non-aggregated SELECT column here, so any column added to
            // the SELECT list above must also be added to this GROUP BY or the query fails.
            strSql.Append(" GROUP BY B.BSNO,B.OPTYPE,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO,");
            strSql.Append(" B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            strSql.Append(@" B.ETD");
            strSql.Append(@" ,B.OPDATE,B.ENTERP");
            strSql.Append(@" ,B.CUSTOMDATE");
            strSql.Append(@" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(@" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,F.CUSTOMERNAME,F.SETTLETIME ");

            // Only the exact string "true" selects print mode; null, empty or "True" all take the
            // paged branch.
            if (!string.IsNullOrEmpty(printstr) && printstr=="true")
            {
                #region 打印

                if (!string.IsNullOrEmpty(sortstr))
                {
                    // sortstr is appended as given, so it must be valid ORDER BY text over the F
                    // and B aliases.
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }
                // Print mode returns the finished SQL text in Data rather than rows; the caller is
                // expected to run it itself.
                var jsonResp = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };

                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResp)
                };

                #endregion
            }
            else
            {
                #region 分页查询
                // The grid's sort parameter is converted to ORDER BY text; when it yields nothing,
                // the default customer-then-operation-date order applies.
                string strsort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strSql.Append(" order by " + strsort);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME,B.OPDATE ");
                }

                // The full statement travels as the single input parameter @sSQL, and the
                // procedure's result is loaded into a table named Result_Set.
                var parameters = new List<CustomDbParamter>();

                var inParam = new CustomDbParamter
                {
                    ParameterName = "@sSQL",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input,
                    Value = strSql.ToString()
                };
                parameters.Add(inParam);

                var rltDataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameters, "Result_Set");

                // The SQL has no TOP or OFFSET, so all matching rows are fetched, and start and
                // limit are handed to GetRptJsonResult together with the whole dataset.
                string result = RptHelper.GetRptJsonResult(start, limit, rltDataset, "Result_Set", true);

                return new ContentResult()
                {
                    Content = result

                };
                #endregion
            }

            
        }

        /// <summary>
        /// 获取附加数据范围后的查询条件
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetSqlStr(string condition) 
        {

            // Uses the same range lookup as ApplyRange but skips WrapCondition. It parenthesises
            // the client condition so its OR terms cannot bind to the range: "A or B" with range R
            // becomes "(A or B) and R".
            var sq = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            if (!string.IsNullOrEmpty(sq))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + sq;
                }
                else
                {
                    condition = sq;
                }
            }

            // Returns the combined condition text rather than data, so the client can reuse it.
            var jsonResp = new JsonResponse()
            {
                Success = true,
                Message = "完成",
                Data = condition
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResp)
            };
        }

        /// <summary>
        /// 获取费用明细列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        ///<param name="printstr"></param>
        ///<param name="sortstr"></param>
        /// <returns></returns>
        public ContentResult FeeListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Lists individual fee rows, not grouped, with both the original amount and the
            // RATEDIFF of each fee.
            var strSql = new StringBuilder();

            strSql.Append(@"SELECT B.BSNO,B.OPTYPE, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");

            strSql.Append(@"case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            strSql.Append(@",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            strSql.Append(@",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");

            strSql.Append(@",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            strSql.Append(@",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");

            strSql.Append(@",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            strSql.Append(@",F.FEEID,F.FEETYPE,F.FEENAME,F.CUSTOMERNAME AS CUSTNAME,F.CURRENCY,F.EXCHANGERATE");
            strSql.Append(@",F.EXRATE,F.ORIGAMOUNT,F.RATEDIFF,F.BILLNO,F.SETTLETIME");
            
            // LEFT JOIN keeps fees without a bill, but B columns are then NULL. A range predicate
            // such as B.OP='x' is not true for NULL, so such rows survive only when the range adds
            // no filter.
            strSql.Append(" FROM v_fee_rate F left join v_op_bill B ON (B.BSNO=F.BSNO)");

            condition = ApplyRange(condition);

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }

            // Same print and paged split as BsListData; only the default order differs, and it is
            // by customer alone.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                #region 打印

                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }
                var jsonResp = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };

                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResp)
                };

                #endregion
            }
            else
            {
                #region 分页查询

                // The sort text comes from the grid's sort parameter; an empty result falls back
                // to F.CUSTOMERNAME.
                string strsort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strSql.Append(" order by " + strsort);

                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }

                var parameters = new List<CustomDbParamter>();

                var inParam = new CustomDbParamter
                {
                    ParameterName = "@sSQL",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input,
                    Value = strSql.ToString()
                };
                parameters.Add(inParam);

                // Same execution path as the other lists: the whole statement is sent through
                // sMsExesqlQry into Result_Set.
                var rltDataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameters, "Result_Set");

                string result = RptHelper.GetRptJsonResult(start, limit, rltDataset, "Result_Set", true);

                return new ContentResult()
                {
                    Content = result

                };
                #endregion
            }

            
        }

        /// <summary>
        /// 获取客户汇总列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        ///<param name="printstr"></param>
        ///<param name="sortstr"></param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            // Produces one row per settlement customer with the RATEDIFF total of that customer's
            // fees that pass the condition.
            StringBuilder strSql = new StringBuilder();

            // SUM over a group whose RATEDIFF values are all NULL yields NULL; ISNULL turns that
            // into 0 so the grid always gets a number.
            strSql.Append(@"SELECT F.CUSTOMERNAME AS CUSTNAME,ISNULL(SUM(F.RATEDIFF),0) RATEDIFF");

            strSql.Append(" FROM v_fee_rate F ");

            strSql.Append(@"INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");

            condition = ApplyRange(condition);

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append( " Where " + condition);
            }

            // The grouping comes after WHERE and before ORDER BY, so a sort string may use only
            // CUSTNAME, F.CUSTOMERNAME or the aggregate.
            strSql.Append(" Group by F.CUSTOMERNAME ");

            // Print mode returns the SQL text; otherwise the query runs and is paged.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                #region 打印

                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSql.Append(" order by " + sortstr);
                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }
                var jsonResp = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };

                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResp)
                };

                #endregion
            }
            else
            {
                #region 分页查询

                string strsort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsort))
                {
                    strSql.Append(" order by " + strsort);

                }
                else
                {
                    strSql.Append(" order by F.CUSTOMERNAME");
                }

                var parameters = new List<CustomDbParamter>();

                var inParam = new CustomDbParamter
                {
                    ParameterName = "@sSQL",
                    DbType = DbType.String,
                    Direction = ParameterDirection.Input,
                    Value = strSql.ToString()
                };
                parameters.Add(inParam);

                var rltDataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameters, "Result_Set");

                string result = RptHelper.GetRptJsonResult(start, limit, rltDataset, "Result_Set", true);

                return new ContentResult()
                {
                    Content = result

                };
                #endregion
            }

            
        }

        /// <summary>
        /// 获取统计列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            // Unlike the other lists, this one reads CH_FEE, returns a single aggregate row with
            // no ORDER BY, and has no print mode.
            condition = ApplyRange(condition);

            var strSql = new StringBuilder();

            //--结算本期金额
            strSql.Append(@"SELECT isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            // FEETYPE 1 feeds the DR columns and FEETYPE 2 the CR columns. Each currency gets
            // amount, settled amount and balance (AMOUNT-SETTLEMENT). ISNULL wraps the difference,
            // so a fee with AMOUNT 100 and SETTLEMENT NULL adds 0 to the balance, not 100.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS STLRMBDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLRMBCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBCR,");

            // USD columns repeat the RMB pattern, matching only CURRENCY 'USD'.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS STLUSDCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");

            // The OT columns take every currency that is neither 'USD' nor 'RMB'. A NULL CURRENCY
            // matches no WHEN branch and reaches the inner ELSE, so NULL-currency fees are counted
            // here too.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(SETTLEMENT,0) END) END)ELSE 0 END),0) AS STLOTCR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT-SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR,");

            //--汇算其他币种
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS TTLDR,");
            // The TTL totals convert every fee with its own EXCHANGERATE, for example 100 USD at
            // rate 7 adds 700. A NULL rate counts as 0, so that fee adds nothing.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS TTLCR,");

            //--结算本期金额
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLDR,");
            // Settled amounts are converted with the same per-fee rate as the totals, so the TTL,
            // STLTTL and BALTTL columns stay comparable.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS STLTTLCR,");

            //--余额
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT-SETTLEMENT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLDR,");
            // This is the last select item, so it has no trailing comma before FROM.
            strSql.Append(@"isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT-SETTLEMENT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS BALTTLCR");

            // The alias B is still joined, so the range predicate from ApplyRange, which refers to
            // B.OP, B.SALE and B.Corpid, applies unchanged.
            strSql.Append(" FROM CH_FEE F ");
            strSql.Append(@"INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");

            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append( " Where " + condition);
            }

            var parameters = new List<CustomDbParamter>();

            var inParam = new CustomDbParamter
            {
                ParameterName = "@sSQL",
                DbType = DbType.String,
                Direction = ParameterDirection.Input,
                Value = strSql.ToString()
            };
            parameters.Add(inParam);

            var rltDataset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", parameters, "Result_Set");

            // The result is a single row, but it still goes through the same paged JSON helper as
            // the lists.
            string result = RptHelper.GetRptJsonResult(start, limit, rltDataset, "Result_Set", true);

            return new ContentResult()
            {
                   Content = result
            };
        }

        /// <summary>
        /// Turns the user's report visibility setting into a SQL predicate over alias B; an empty
        /// return means no extra filter. When the user has no matching authority row, the default
        /// "4" applies and nothing is visible.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string strsql = "";
            System.Text.StringBuilder sq = new System.Text.StringBuilder();
            sq.Append("SELECT ");
            sq.Append(" VISIBLERANGE,OPERATERANGE ");
            sq.Append("  from VW_User_Authority ");
            // The user id is bound as a parameter, and only non-deleted rows for this one
            // authority name are read.
            sq.Append("  where [NAME]='modNoTotalreportRange' and USERID=@USERID and ISDELETE=0");

            string visiblerange = "4", operaterange = "4";
            Microsoft.Practices.EnterpriseLibrary.Data.Database database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand authCmd = database.GetSqlStringCommand(sq.ToString());
            database.AddInParameter(authCmd, "@USERID", DbType.String, userid ?? "");
            System.Data.IDataReader reader = database.ExecuteReader(authCmd);
            try
            {
                // Only the first returned row is used; the break ignores any further rows.
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            finally
            {
                // Disposes the reader even if Read or the column conversions throw.
                if (reader != null) reader.Dispose();
            }

            // The value 4 blocks all rows, 3 limits rows to the user's own bills, 2 limits them to
            // the department or company, and 1 limits them to the company.
            if (visiblerange == "4")
            {
                // "1=2" is never true, so the caller's query returns no rows rather than failing.
                strsql = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Matches bills where the user's SHOWNAME is either the operator or the
                // salesperson.
                strsql = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
            }
            else if (visiblerange == "2")
            {
                // Only tb "index" does the department lookup; any other tb gets the company filter
                // used by value 1.
                if (tb == "index")
                {
                    EntityDA.RangeDA rangeda = new EntityDA.RangeDA();
                    string deptname = rangeda.GetDEPTNAME(userid);
                    StringBuilder sbsql = new StringBuilder();
                    // Finds the display names of users who belong to both the given company and
                    // the current user's department.
                    sbsql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database dbi = DatabaseFactory.CreateDatabase();
                    DbCommand deptCmd = dbi.GetSqlStringCommand(sbsql.ToString());
                    dbi.AddInParameter(deptCmd, "@COMPANYID", DbType.String, companyid ?? "");
                    dbi.AddInParameter(deptCmd, "@DEPTNAME", DbType.String, deptname ?? "");
                    reader = dbi.ExecuteReader(deptCmd);
                    try
                    {
                        strsql = "";
                        // Each user adds an OP/SALE pair to one OR chain. For users A and B the
                        // result is " (B.OP='A' OR B.SALE='A' or B.OP='B' OR B.SALE='B'", and the
                        // closing parenthesis is added below.
                        while (reader.Read())
                        {
                            if (strsql == "")
                            {
                                strsql = " (B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                strsql = strsql + " or B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                        }
                        // An empty department list gives "1=2", so no rows are shown; otherwise
                        // the opening parenthesis from the first user is closed.
                        strsql = strsql == "" ? "1=2" : strsql + ")";
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null) reader.Dispose();
                    }

                }
                else
                {
                    // Compares the upper-cased Corpid with companyid exactly as given; companyid
                    // itself is not upper-cased.
                    strsql = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                strsql = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
            }

            // Any other visibility value falls through with an empty string. This includes a NULL
            // column, which Convert.ToString turns into "", and it means no range filter.
            return strsql;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL literal, for example O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Reads USERID, SHOWNAME and COMPANYID from the session, so the result depends on who is
        /// logged in.
        /// </summary>
        private string ApplyRange(string condition)
        {
            var sq = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // The client condition passes through MsRptNoTotalController.WrapCondition before the
            // range is appended.
            condition = MsRptNoTotalController.WrapCondition(condition);
            if (string.IsNullOrEmpty(sq)) return condition;
            // Returns the condition alone, the range alone, or "condition and range"; with both
            // empty the caller adds no WHERE clause.
            return string.IsNullOrEmpty(condition) ? sq : condition + " and " + sq;
        }
        
    }
}
