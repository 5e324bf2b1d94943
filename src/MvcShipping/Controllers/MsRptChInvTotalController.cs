/*
 * Serves the invoice-statistics report as JSON: each data action builds one T-SQL query string,
 * narrows it by the caller's row-visibility rules, and returns either the SQL text or the paged
 * result. Every data action first calls GetRangDAStr with the session's user, name and company IDs
 * and ANDs the clause it returns onto the client-supplied condition. Each action then sends the
 * finished SQL as the single @sSQL parameter to the stored procedure sMsExesqlQry through
 * PubSysDAL. RptHelper.GetRptJsonResult turns the table named "Result_Set", together with start
 * and limit, into the response. GetSqlStr returns only the merged condition, without running any
 * query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using CalbeRo.Models;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using System.Web.Mvc;
using JsonHelper;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.Controllers
{
     /// <summary>
     /// Every public method here is an MVC action, and all but Index write JSON into a
     /// ContentResult themselves instead of returning a JsonResult.
     /// </summary>
     [JsonRequestBehavior]
    public class MsRptChInvTotalController : Controller
    {
        /// <summary>
        /// Renders the page's default view; the grid data comes from the ContentResult actions
        /// below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 出口发票统计查询主页面
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr)
        {
            // The permission clause is looked up on every request from the session values, so a
            // change to the user's authority row takes effect on the next call.
            string quanxian = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(quanxian))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The client condition is wrapped in parentheses so an OR inside it cannot
                    // escape the AND with the permission clause; for example "a=1 or b=2" becomes
                    // "(a=1 or b=2) and (i.OPERATOR='u1')".
                    condition = "(" + condition + ") and " + quanxian;
                }
                else
                {
                    condition = quanxian;
                }
            }

            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT B.BSNO, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // ETD, OPDATE and CUSTOMDATE use a sentinel date for "no date"; the CASE turns that
            // sentinel into an empty string and formats real dates with style 23, which gives
            // yyyy-mm-dd.
            sqlstr.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            sqlstr.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            sqlstr.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            sqlstr.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sqlstr.Append(",B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // FEESTATUS 1 is labelled as locked and every other value, including NULL, as
            // unlocked.
            sqlstr.Append(",(CASE B.FEESTATUS WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            sqlstr.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            sqlstr.Append(",i.INVOICENO,i.INVOICEMAKETIME ");
            // TTL* columns sum the fee amount from ch_fee by fee currency, while INV* columns sum
            // the invoiced amount from the CH_FEE_DO line by its original currency; only RMB and
            // USD are reported, and other currencies add 0.
            sqlstr.Append(",isnull(SUM(CASE F.CURRENCY WHEN 'RMB' THEN ISNULL(F.AMOUNT,0) ELSE 0 END),0) AS TTLRMB");
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVRMB");
            sqlstr.Append(",isnull(SUM(CASE F.CURRENCY WHEN 'USD' THEN ISNULL(F.AMOUNT,0) ELSE 0 END),0) AS TTLUSD");
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVUSD");
            sqlstr.Append(" FROM CH_FEE_DO D ");
            // CH_FEE_DO drives the query: the inner join to V_OP_BILL keeps only lines that belong
            // to a business, while the left joins keep lines that have no invoice or fee row,
            // whose i and F columns come back NULL.
            sqlstr.Append(" LEFT JOIN ch_fee_invoice i ON (D.BILLNO=I.BILLNO)  ");
            sqlstr.Append(" INNER JOIN V_OP_BILL B ON (D.BSNO=B.BSNO)  ");
            sqlstr.Append(" LEFT JOIN ch_fee F ON (D.FEEID=F.GID)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }
            // GROUP BY must list every non-aggregated SELECT column; it includes the invoice
            // number and time, so one output row is produced per business, fee customer and
            // invoice.
            sqlstr.Append(" GROUP BY B.BSNO,B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            sqlstr.Append(" B.ETD");
            sqlstr.Append(" ,B.OPDATE,B.ENTERP");
            sqlstr.Append(" ,B.CUSTOMDATE");
            sqlstr.Append(" ,B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sqlstr.Append(" ,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS,F.CUSTOMERNAME");
            sqlstr.Append(",i.INVOICENO,i.INVOICEMAKETIME ");
            // An empty string from DatasetSort.Getsortstring means no client sort, and the query
            // then falls back to the default order below.
            string strorderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strorderby))
            {
                sqlstr.Append(" order by " + strorderby);
            }
            else
            {
                // Default order puts the most recently made invoices first and breaks ties by
                // invoice number.
                sqlstr.Append(" order by i.INVOICEMAKETIME DESC,i.INVOICENO ");
            }

            /**打印字符串*/
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                // When printstr is exactly "true", the finished SQL text is returned in the
                // JsonResponse Data field and the database is never queried.
                var jr = new JsonResponse() { Success = true, Message = "完成", Data = sqlstr.ToString() };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize<JsonResponse>(jr)
                };
            }

            List<HcUtility.Comm.CustomDbParamter> paras = new List<HcUtility.Comm.CustomDbParamter>();

            //SQL
            HcUtility.Comm.CustomDbParamter para = new HcUtility.Comm.CustomDbParamter();
            // The whole statement travels as one string parameter, and sMsExesqlQry executes it,
            // so the query text is the only input the procedure receives.
            para.ParameterName = "@sSQL";
            para.DbType = DbType.String;
            para.Direction = ParameterDirection.Input;
            para.Value = sqlstr.ToString();
            paras.Add(para);

            HcUtility.Comm.DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");
            // The SQL has no paging clause; start and limit are handed to
            // RptHelper.GetRptJsonResult together with the full result set.
            string jsonresult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
            return new ContentResult()
            {
                Content = jsonresult
            };
        }

        /// <summary>
        /// 发票主页面
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult InvListData(int start, int limit, string condition, string sort, string printstr)
        {
            // Uses the same authority lookup and merge as BsListData, so both grids show the same
            // invoices for a given user.
            string quanxian = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(quanxian))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + quanxian;
                }
                else
                {
                    condition = quanxian;
                }
            }

            StringBuilder sqlstr = new StringBuilder();
            // Lists invoices from ch_fee_invoice; INVAMOUNT is cast to decimal(18,2) only for
            // display, while GROUP BY uses the raw column.
            sqlstr.Append(" SELECT i.GID,i.INVOICENO,i.BILLNO,i.CUSTOMERNAME,i.ACTUALCUSTOMERNAME,i.INVOICECUSTNAME,i.INVOICEMAKETIME,i.BANK,i.ACCOUNT,i.BSNO,i.VESSELVOYAGE,i.ETD,i.POL,i.POD");
            sqlstr.Append(" ,i.FEEITEM,i.AMOUNT,cast(i.INVAMOUNT as decimal(18,2))INVAMOUNT,i.AMOUNTCAPITAL,i.OTCURRAMOUNT,i.CURRENCY,i.REMARK,i.APPLICANT,i.APPLYTIME,i.OPERATOR,i.LICENSECODE,i.TAXCODE,i.INVOICETYPE,i.BILLSTATUS");
            sqlstr.Append(" ,i.ISNEEDPRINT,i.ISNEEDFEE,i.OPERATETIME,i.MBLNO,i.EXCHANGERATE,i.PRINTCAPITAL,i.PRINTAMOUNT,i.PRINTTITLE,i.COMPANYID,i.VOUCHERNO ");
            sqlstr.Append(" ,i.CUSTRATENO,i.CUSTADDRTEL,i.CUSTBANK,i.INVOICECATEGORY,i.ISDELETE,i.DELETEOPERATOR,i.DELETETIME ");
            // The category and type labels are scalar subqueries against tSysEnumValue with LangId
            // 0, and a code with no matching entry yields NULL.
            sqlstr.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97008 and EnumValueID=i.INVOICECATEGORY) as INVOICECATEGORYREF");
            sqlstr.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97009 and EnumValueID=i.INVOICETYPE) as INVOICETYPEREF");
            sqlstr.Append(",(case i.billstatus when 1 then '已锁定' else '未锁定' end) as BILLSTATUSREF");
            // The operator and deleting operator are shown by ShowName from [user], looked up by
            // GID.
            sqlstr.Append(",(select ShowName from [user] where GID=i.OPERATOR) as OPERATORNAME");
            sqlstr.Append(",(select ShowName from [user] where GID=i.DELETEOPERATOR) as DELOPERATORNAME");
            // INVRMB and INVUSD total the CH_FEE_DO lines that share the invoice's BILLNO; for an
            // invoice with no lines the left join gives NULL, and isnull reports 0.
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVRMB");
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVUSD");
            sqlstr.Append(" FROM ch_fee_invoice i  ");
            sqlstr.Append(" left join CH_FEE_DO D on (D.BILLNO=i.BILLNO)");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }
            // Grouping on every invoice column, including GID, yields exactly one row per invoice
            // however many fee lines join to it.
            sqlstr.Append(" GROUP BY i.GID,i.INVOICENO,i.BILLNO,i.CUSTOMERNAME,i.ACTUALCUSTOMERNAME,i.INVOICECUSTNAME,i.INVOICEMAKETIME,i.BANK,i.ACCOUNT,i.BSNO,i.VESSELVOYAGE,i.ETD,i.POL,i.POD");
            sqlstr.Append(" ,i.FEEITEM,i.AMOUNT,i.INVAMOUNT,i.AMOUNTCAPITAL,i.OTCURRAMOUNT,i.CURRENCY,i.REMARK,i.APPLICANT,i.APPLYTIME,i.OPERATOR,i.LICENSECODE,i.TAXCODE,i.INVOICETYPE,i.BILLSTATUS");
            sqlstr.Append(" ,i.ISNEEDPRINT,i.ISNEEDFEE,i.OPERATETIME,i.MBLNO,i.EXCHANGERATE,i.PRINTCAPITAL,i.PRINTAMOUNT,i.PRINTTITLE,i.COMPANYID,i.VOUCHERNO ");
            sqlstr.Append(" ,i.CUSTRATENO,i.CUSTADDRTEL,i.CUSTBANK,i.INVOICECATEGORY,i.ISDELETE,i.DELETEOPERATOR,i.DELETETIME ");
            string strorderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strorderby))
            {
                sqlstr.Append(" order by " + strorderby);
            }
            else
            {
                // With no client sort, the newest invoices come first.
                sqlstr.Append(" order by i.INVOICEMAKETIME DESC");
            }

            /**打印字符串*/
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                // Debug path that returns the SQL text instead of running it, as in BsListData.
                var jr = new JsonResponse() { Success = true, Message = "完成", Data = sqlstr.ToString() };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize<JsonResponse>(jr)
                };
            }

            List<HcUtility.Comm.CustomDbParamter> paras = new List<HcUtility.Comm.CustomDbParamter>();

            //SQL
            HcUtility.Comm.CustomDbParamter para = new HcUtility.Comm.CustomDbParamter();
            para.ParameterName = "@sSQL";
            para.DbType = DbType.String;
            para.Direction = ParameterDirection.Input;
            para.Value = sqlstr.ToString();
            paras.Add(para);

            // Executed and paged in the same way as BsListData.
            HcUtility.Comm.DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");
            string jsonresult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
            return new ContentResult()
            {
                Content = jsonresult
            };
        }

        /// <summary>
        /// Returns the client condition merged with the user's permission clause, wrapped in a
        /// JsonResponse, without building or running any query.
        /// </summary>
        public ContentResult GetSqlStr(string condition)
        {
            string quanxian = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(quanxian))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + quanxian;
                }
                else
                {
                    condition = quanxian;
                }
            }

            // Data holds the merged condition; it is an empty string only when both the client
            // condition and the permission clause are empty.
            var jr = new JsonResponse() { Success = true, Message = "完成", Data = condition };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize<JsonResponse>(jr)
            };
        }

        /// <summary>
        /// 客户统计页面
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr)
        {
            // Applies the same permission merge before summarising fees per customer.
            string quanxian = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(quanxian))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + quanxian;
                }
                else
                {
                    condition = quanxian;
                }
            }

            StringBuilder sqlstr = new StringBuilder();

            // Rows are grouped by fee customer and fee type, so one customer can appear twice:
            // once for receivable fees and once for payable fees.
            sqlstr.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            // FEETYPE 1 is labelled 收 (receive), 2 is labelled 付 (pay), and any other value gets
            // an empty label.
            sqlstr.Append(",CASE F.FEETYPE WHEN 1 THEN '收' WHEN 2 THEN '付' ELSE '' END AS FEETYPEREF");
            sqlstr.Append(",isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVRMB,");
            // BALINV is amount minus invoiced; with AMOUNT 150 and INVOICE 100 it adds 50. A NULL
            // AMOUNT makes the difference NULL, and that row counts as 0.
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVRMB,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'RMB' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLRMB,");
            // INVNOSTL counts only rows that have an invoice and adds the invoiced part not yet
            // settled; with INVOICE 100 and SETTLEMENT 60 it adds 40, and when settlement is equal
            // or higher it adds 0.
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLRMB,");
            // STLNOINV is the mirror case: with SETTLEMENT 80 and INVOICE 50 it adds 30, and rows
            // without a settlement add nothing.
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='RMB' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVRMB,");

            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS TTLUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(INVOICE,0) ELSE 0 END),0) AS INVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT-ISNULL(INVOICE,0),0) ELSE 0 END),0) AS BALINVUSD,");
            sqlstr.Append("isnull(SUM(CASE CURRENCY WHEN 'USD' THEN ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS STLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0) ELSE 0 END),0) AS INVNOSTLUSD,");
            sqlstr.Append("isnull(SUM(CASE WHEN CURRENCY='USD' AND ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0) ELSE 0 END),0) AS STLNOINVUSD,");

            // The unsuffixed totals convert every currency by multiplying with the row's
            // EXCHANGERATE; a USD amount of 10 at rate 7 adds 70. A NULL rate is treated as 0, so
            // that row adds nothing.
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0)),0) AS TTL,");
            sqlstr.Append("isnull(SUM(ISNULL(INVOICE,0) * ISNULL(EXCHANGERATE,0)),0) AS TTLINV,");
            sqlstr.Append("isnull(SUM(ISNULL(AMOUNT-ISNULL(INVOICE,0),0) * ISNULL(EXCHANGERATE,0)),0) AS BALINVTTL,");
            sqlstr.Append("isnull(SUM(ISNULL(SETTLEMENT,0) * ISNULL(EXCHANGERATE,0)),0) AS STLTTL,");
            // These converted gap columns apply the same invoice/settlement rules as the
            // per-currency ones, multiplied by the exchange rate after the gap is worked out.
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(INVOICE,0)<>0 THEN ISNULL(CASE WHEN INVOICE>ISNULL(SETTLEMENT,0) THEN INVOICE-ISNULL(SETTLEMENT,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS INVNOSTL,");
            sqlstr.Append("isnull(SUM(CASE WHEN ISNULL(SETTLEMENT,0)<>0 THEN ISNULL(CASE WHEN SETTLEMENT>ISNULL(INVOICE,0) THEN SETTLEMENT-ISNULL(INVOICE,0) ELSE 0 END,0)* ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS STLNOINV");
            sqlstr.Append(" FROM CH_FEE F ");
            sqlstr.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }
            // Only the customer name and fee type are grouped on, so every other output column
            // must stay an aggregate.
            sqlstr.Append(" Group by F.CUSTOMERNAME,F.FEETYPE ");
            string strorderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strorderby))
            {
                sqlstr.Append(" order by " + strorderby);
            }
            else
            {
                // With no client sort, rows are ordered alphabetically by customer name.
                sqlstr.Append(" order by F.CUSTOMERNAME");
            }

            /**打印字符串*/
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                // Returns the SQL text instead of running it, as the other list actions do.
                var jr = new JsonResponse() { Success = true, Message = "完成", Data = sqlstr.ToString() };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize<JsonResponse>(jr)
                };
            }

            List<HcUtility.Comm.CustomDbParamter> paras = new List<HcUtility.Comm.CustomDbParamter>();

            //SQL
            HcUtility.Comm.CustomDbParamter para = new HcUtility.Comm.CustomDbParamter();
            para.ParameterName = "@sSQL";
            para.DbType = DbType.String;
            para.Direction = ParameterDirection.Input;
            para.Value = sqlstr.ToString();
            paras.Add(para);

            // Executed and paged in the same way as the other list actions.
            HcUtility.Comm.DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");
            string jsonresult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
            return new ContentResult()
            {
                Content = jsonresult
            };
        }
         

        /// <summary>
        /// 出口发票汇总查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param> 
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort)
        {
            // Applies the same permission merge; this action has no printstr parameter, so it
            // always runs the query.
            string quanxian = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(quanxian))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + quanxian;
                }
                else
                {
                    condition = quanxian;
                }
            }

            StringBuilder sqlstr = new StringBuilder();
            // Without GROUP BY the aggregates cover every matching row, so exactly one row comes
            // back, and isnull keeps each sum at 0 even when nothing matches. The constant NO
            // column gives that row a value.
            sqlstr.Append("SELECT 1 AS NO");
            sqlstr.Append(",isnull(SUM(CASE F.CURRENCY WHEN 'RMB' THEN ISNULL(F.AMOUNT,0) ELSE 0 END),0) AS TTLRMB");
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'RMB' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVRMB");
            sqlstr.Append(",isnull(SUM(CASE F.CURRENCY WHEN 'USD' THEN ISNULL(F.AMOUNT,0) ELSE 0 END),0) AS TTLUSD");
            sqlstr.Append(",isnull(SUM(CASE D.ORIGCURRENCY WHEN 'USD' THEN ISNULL(ORIGAMOUNT,0) ELSE 0 END),0) AS INVUSD");
            // TTLINV is summed in a subquery over ch_fee_invoice alone, because in the outer join
            // each invoice repeats once per fee line and its INVAMOUNT would be counted several
            // times.
            sqlstr.Append(",(select sum(cast(INVAMOUNT as decimal(18,2))) from ch_fee_invoice i ");
            if (!string.IsNullOrEmpty(condition))
            {
                // The same merged condition is appended both here and to the outer query, so the
                // subquery and the main totals are filtered by the same text.
                sqlstr.Append(" Where " + condition);
            }
            sqlstr.Append(") AS TTLINV");
            // The joins match BsListData, so these totals agree with the grand totals of that grid
            // for the same condition.
            sqlstr.Append(" FROM CH_FEE_DO D ");
            sqlstr.Append(" LEFT JOIN ch_fee_invoice i ON (D.BILLNO=I.BILLNO)  ");
            sqlstr.Append(" INNER JOIN V_OP_BILL B ON (D.BSNO=B.BSNO)  ");
            sqlstr.Append(" LEFT JOIN ch_fee F ON (D.FEEID=F.GID)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlstr.Append(" Where " + condition);
            }


            List<HcUtility.Comm.CustomDbParamter> paras = new List<HcUtility.Comm.CustomDbParamter>();

            //SQL
            HcUtility.Comm.CustomDbParamter para = new HcUtility.Comm.CustomDbParamter();
            para.ParameterName = "@sSQL";
            para.DbType = DbType.String;
            para.Direction = ParameterDirection.Input;
            para.Value = sqlstr.ToString();
            paras.Add(para);

            HcUtility.Comm.DBDataSetResult result = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");
            // The single summary row is still returned through RptHelper.GetRptJsonResult with the
            // caller's start and limit.
            string jsonresult = RptHelper.GetRptJsonResult(start, limit, result, "Result_Set");
            return new ContentResult()
            {
                Content = jsonresult
            };
        }

        /// <summary>
        /// Builds the WHERE fragment for the user's visibility range on the invoice report; the
        /// fragment refers to columns through alias i. An empty return means no restriction, and
        /// "1=2" means no rows.
        /// </summary>
        static public string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string wherestr = "";

            StringBuilder sqlstr = new StringBuilder();
            sqlstr.Append("SELECT ");
            sqlstr.Append(" VISIBLERANGE,OPERATERANGE ");
            sqlstr.Append("  from VW_User_Authority ");
            // Reads the user's authority row for the invoice-total report range; the user ID is
            // passed as a parameter rather than spliced into the SQL.
            sqlstr.Append("  where [NAME]='modInvTotalreportRange' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", so a user without an authority row ends up with the
            // "1=2" clause and sees nothing.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sqlstr.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            IDataReader reader = db.ExecuteReader(cmd);
            try
            {
                // Only the first matching row is read; the break stops the loop after it.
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
                // Dispose in finally releases the reader even when Read or Convert throws.
                if (reader != null) reader.Dispose();
            }

            /**4：本人
             * 3：本岗位
             * 2：本公司
             * 1：所有
             * */
            if (visiblerange == "4")
            {
                // Range "4" returns an always-false predicate, so the report comes back empty.
                wherestr = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Range "3" limits rows to invoices whose OPERATOR is this user; single quotes are
                // doubled so the ID stays inside the string literal.
                wherestr = " (i.OPERATOR='" + (userid ?? "").Replace("'", "''") + "')";
            }
            else if (visiblerange == "2")
            {
                // Every call in this controller passes "index", so range "2" always takes the
                // department path here.
                if (tb == "index")
                {
                    RangeDA da = new RangeDA();
                    // The user's department name comes from RangeDA.GetDEPTNAME and is then used
                    // as a query parameter.
                    string deptname = da.GetDEPTNAME(userid);
                    StringBuilder sqlstr2 = new StringBuilder();
                    // Selects users who are linked to the session company in user_company and also
                    // work in the same department according to user_baseinfo.
                    sqlstr2.Append(" select GID from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    db = DatabaseFactory.CreateDatabase();
                    DbCommand cmd2 = db.GetSqlStringCommand(sqlstr2.ToString());
                    db.AddInParameter(cmd2, "@COMPANYID", DbType.String, companyid ?? "");
                    db.AddInParameter(cmd2, "@DEPTNAME", DbType.String, deptname ?? "");
                    reader = db.ExecuteReader(cmd2);
                    try
                    {
                        wherestr = "";
                        while (reader.Read())
                        {
                            if (wherestr == "")
                            {
                                // Chains one OPERATOR test per user; the users u1 and u2 give "
                                // (i.OPERATOR='u1' or i.OPERATOR='u2')", and the closing
                                // parenthesis is added after the loop.
                                wherestr = " (i.OPERATOR='" + Convert.ToString(reader["GID"]).Replace("'", "''") + "'";
                            }
                            else
                            {
                                wherestr = wherestr + " or i.OPERATOR='" + Convert.ToString(reader["GID"]).Replace("'", "''") + "'";
                            }
                        }
                        // When no colleague is found, the clause becomes "1=2" rather than an
                        // empty string, which would have lifted all restrictions.
                        wherestr = wherestr == "" ? "1=2" : wherestr + ")";
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null) reader.Dispose();
                    }
                }
                else
                {
                    // For any other tb value, range "2" filters by the session company ID instead
                    // of by department.
                    wherestr = " UPPER(i.COMPANYID)='" + (companyid ?? "").Replace("'", "''") + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range "1" applies the same company filter; a range value outside 1 to 4 leaves
                // wherestr empty.
                wherestr = " UPPER(i.COMPANYID)='" + (companyid ?? "").Replace("'", "''") + "'";
            }
            // Returns the fragment that callers AND onto their own condition, or use alone when
            // that condition is empty.
            return wherestr;
        }
    }
}
