/*
 * Builds monthly profit reports from shipping bills in V_OP_BILL joined to v_op_gain_sum, grouped
 * by customer, by sale, by source, by source and detail, or as a single total row. Each list
 * action first narrows the caller's condition with a visibility filter from GetRangDAStr. It then
 * expands the month range with GetMonthList and adds one summed column per month for every field
 * the company's ProfitFieldSet turns on. The finished SQL is either returned as text when
 * printing, or passed to the sMsExesqlQry procedure and turned into paged grid JSON. Companion
 * actions return the month list and field flags to the client, and save a company's flag set in
 * place of any earlier row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.ProfitFieldSet;
using CalbeRo.MvcShipping.Models.MonthDataSet;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptOpProfitMonthController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult ProfitFieldSet()
        {
            return View();
        }

        /// <summary>
        /// 客户月利润统计
        /// </summary>
        /// <returns></returns>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            // The caller's condition goes through WrapCondition first, and the visibility filter
            // is appended to the wrapped result afterwards.
            condition = MsRptNoTotalController.WrapCondition(condition);
           //权限范围计算
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            // GetRangDAStr returns an empty string only for a visible range outside 1 to 4, and
            // then no filter is added; for range 4 it returns 1=2, which leaves the report empty.
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangstr;
                }
                else
                {
                    // With no caller condition, the visibility filter becomes the whole condition,
                    // so a non-empty filter is always part of the WHERE clause.
                    condition = rangstr;
                }
            }
            // The two-argument GetMonthList returns one entry per calendar month from startmonth
            // to endmonth inclusive. MONTHNO counts from 0 and becomes part of every column alias,
            // so ZL0 columns belong to the first month.
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            // Flags are read on every request for the session's company. Each true flag adds one
            // column per month, so three months with four flags on give twelve summed columns
            // after CUSTOMERNAME.
            ProfitFieldSet profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            //构造行数据 
            StringBuilder strSqlCol = new StringBuilder();
            strSqlCol.Append("SELECT B.CUSTOMERNAME");
            // Each month becomes a pivot. SQL Server style 111 renders OPDATE as yyyy/mm/dd, and
            // its first seven characters have the same yyyy/mm shape as MONTHFIELDNAME. A bill's
            // amounts therefore land only in its own month's column and add 0 to every other
            // month.
            foreach (MonthDataSet md in monthlist)
            {
                // Aliases are ZL, then MONTHNO, then the field name; for example, the RMBDR sum of
                // the third month is ZL2RMBDR. GetMonthsData hands the same MONTHNO numbering to
                // the client for the same range.
                if (profitfieldset.RMBDR)                    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBDR ");
                 if (profitfieldset.RMBCR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBCR ");
                 if (profitfieldset.USDDR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDDR ");
                 if (profitfieldset.USDCR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDCR ");
                 if (profitfieldset.OTDR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTDR ");
                 if (profitfieldset.OTCR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTCR ");
                 if (profitfieldset.TTLDR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLDR ");
                 if (profitfieldset.TTLCR)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLCR ");
                 // Profit columns subtract per bill before summing: a bill with G.RMBDR 500 and
                 // G.RMBCR 300 adds 200 to its month's RMBPROFIT column. If either side is NULL
                 // the difference is NULL, and SUM skips it.
                 if (profitfieldset.RMBPROFIT)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR-G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBPROFIT ");
                 if (profitfieldset.USDPROFIT)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR-G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDPROFIT ");
                 if (profitfieldset.OTPROFIT)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR-G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTPROFIT ");
                 if (profitfieldset.TTLPROFIT) 
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLPROFIT ");
                 // TEU is taken from B rather than G, so a bill without a gain row still counts
                 // its TEU, while its money columns yield NULL and add nothing.
                 if (profitfieldset.TEU)    
                 strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then B.TEU else 0 end) as ZL" + md.MONTHNO.ToString() + "TEU ");
            }
            // V_OP_BILL supplies OPDATE, TEU and the grouping columns; every money column comes
            // from the joined G.
            strSqlCol.Append(" FROM V_OP_BILL B ");
            // The LEFT JOIN keeps every bill that matches the condition, even when v_op_gain_sum
            // has no row for its BSNO.
            strSqlCol.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            // WHERE is added only for a non-empty condition. After the range step, the condition
            // is empty only when both the wrapped condition and the visibility filter were empty.
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlCol.Append(" Where " + condition);
            }
            // Groups are formed from every bill the condition selects, with no date limit from the
            // month range. A customer whose bills all fall outside the range still gets a row,
            // with 0 in every month column.
            strSqlCol.Append(" Group by B.CUSTOMERNAME ");
            // In print mode the query is not run here. The SQL text, ordered by sortstr or else by
            // customer name, goes back in the Data field of a JsonResponse marked successful.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSqlCol.Append(" order by " + sortstr);
                }
                else
                {
                    strSqlCol.Append(" order by B.CUSTOMERNAME");
                }
                JsonResponse ret = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSqlCol.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            // Outside print mode, the grid's sort parameter goes through
            // DatasetSort.Getsortstring; an empty result falls back to customer name, so rows
            // always have a defined order before paging.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSqlCol.Append(" order by " + sortstring);
            }
            else
            {
                strSqlCol.Append(" order by B.CUSTOMERNAME");
            }
            // The whole statement travels as the single string parameter @sSQL to the procedure
            // sMsExesqlQry, and the result is read into a table named Result_Set.
            List<CustomDbParamter> lstP = new List<CustomDbParamter>();
            CustomDbParamter procP = new CustomDbParamter();
            procP.ParameterName = "@sSQL";
            procP.DbType = System.Data.DbType.String;
            procP.Direction = System.Data.ParameterDirection.Input;
            procP.Value = strSqlCol.ToString();
            lstP.Add(procP);

            DBDataSetResult dsDBResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstP, "Result_Set");
            // RptHelper.GetRptJsonResult receives that table name together with start and limit
            // from the request, and its string is returned unchanged as the response body.
            string strResult = RptHelper.GetRptJsonResult(start, limit, dsDBResult, "Result_Set", true, null, string.Empty);
            return new ContentResult { Content = strResult };
        }


        /// <summary>
        /// 营业月利润统计
        /// </summary>
        /// <returns></returns>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = MsRptNoTotalController.WrapCondition(condition);
            //权限范围计算
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            ProfitFieldSet profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            //构造行数据 
            StringBuilder strSqlCol = new StringBuilder();
            // Rows are keyed by B.SALE, so each sale value gives one row with the same per-month
            // columns as the customer report.
            strSqlCol.Append("SELECT B.SALE");
            foreach (MonthDataSet md in monthlist)
            {
                if (profitfieldset.RMBDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBDR ");
                if (profitfieldset.RMBCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBCR ");
                if (profitfieldset.USDDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDDR ");
                if (profitfieldset.USDCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDCR ");
                if (profitfieldset.OTDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTDR ");
                if (profitfieldset.OTCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTCR ");
                if (profitfieldset.TTLDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLDR ");
                if (profitfieldset.TTLCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLCR ");
                if (profitfieldset.RMBPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR-G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBPROFIT ");
                if (profitfieldset.USDPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR-G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDPROFIT ");
                if (profitfieldset.OTPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR-G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTPROFIT ");
                if (profitfieldset.TTLPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLPROFIT ");
                if (profitfieldset.TEU)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then B.TEU else 0 end) as ZL" + md.MONTHNO.ToString() + "TEU ");
            }
            strSqlCol.Append(" FROM V_OP_BILL B ");
            strSqlCol.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlCol.Append(" Where " + condition);
            }
            strSqlCol.Append(" Group by B.SALE ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    // Print mode here puts B.SALE before sortstr. Since grouping leaves one row
                    // per SALE value, the printed order is decided by SALE.
                    strSqlCol.Append(" order by B.SALE," + sortstr);
                }
                else
                {
                    strSqlCol.Append(" order by B.SALE");
                }
                JsonResponse ret = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSqlCol.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            // Grid mode uses only the converted sort parameter, without the SALE prefix that print
            // mode adds.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSqlCol.Append(" order by " + sortstring);
            }
            else
            {
                strSqlCol.Append(" order by B.SALE");
            }
            List<CustomDbParamter> lstP = new List<CustomDbParamter>();
            CustomDbParamter procP = new CustomDbParamter();
            procP.ParameterName = "@sSQL";
            procP.DbType = System.Data.DbType.String;
            procP.Direction = System.Data.ParameterDirection.Input;
            procP.Value = strSqlCol.ToString();
            lstP.Add(procP);

            DBDataSetResult dsDBResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstP, "Result_Set");
            string strResult = RptHelper.GetRptJsonResult(start, limit, dsDBResult, "Result_Set", true, null, string.Empty);
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 业务来源月利润统计
        /// </summary>
        /// <returns></returns>
        public ContentResult BsSourceListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = MsRptNoTotalController.WrapCondition(condition);
            //权限范围计算
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            ProfitFieldSet profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            //构造行数据 
            StringBuilder strSqlCol = new StringBuilder();
            // Grouping by B.BSSOURCE gives one row per source value; bills with a NULL source form
            // one shared group, because GROUP BY treats NULLs as equal.
            strSqlCol.Append("SELECT B.BSSOURCE");
            foreach (MonthDataSet md in monthlist)
            {
                if (profitfieldset.RMBDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBDR ");
                if (profitfieldset.RMBCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBCR ");
                if (profitfieldset.USDDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDDR ");
                if (profitfieldset.USDCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDCR ");
                if (profitfieldset.OTDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTDR ");
                if (profitfieldset.OTCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTCR ");
                if (profitfieldset.TTLDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLDR ");
                if (profitfieldset.TTLCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLCR ");
                if (profitfieldset.RMBPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR-G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBPROFIT ");
                if (profitfieldset.USDPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR-G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDPROFIT ");
                if (profitfieldset.OTPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR-G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTPROFIT ");
                if (profitfieldset.TTLPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLPROFIT ");
                if (profitfieldset.TEU)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then B.TEU else 0 end) as ZL" + md.MONTHNO.ToString() + "TEU ");
            }
            strSqlCol.Append(" FROM V_OP_BILL B ");
            strSqlCol.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlCol.Append(" Where " + condition);
            }
            strSqlCol.Append(" Group by B.BSSOURCE ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSqlCol.Append(" order by " + sortstr);
                }
                else
                {
                    strSqlCol.Append(" order by B.BSSOURCE");
                }
                JsonResponse ret = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSqlCol.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSqlCol.Append(" order by " + sortstring);
            }
            else
            {
                strSqlCol.Append(" order by B.BSSOURCE");
            }
            List<CustomDbParamter> lstP = new List<CustomDbParamter>();
            CustomDbParamter procP = new CustomDbParamter();
            procP.ParameterName = "@sSQL";
            procP.DbType = System.Data.DbType.String;
            procP.Direction = System.Data.ParameterDirection.Input;
            procP.Value = strSqlCol.ToString();
            lstP.Add(procP);

            DBDataSetResult dsDBResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstP, "Result_Set");
            string strResult = RptHelper.GetRptJsonResult(start, limit, dsDBResult, "Result_Set", true, null, string.Empty);
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 业务来源详细月利润统计
        /// </summary>
        /// <returns></returns>
        public ContentResult BsSourceDetailListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = MsRptNoTotalController.WrapCondition(condition);
            //权限范围计算
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            ProfitFieldSet profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            //构造行数据 
            StringBuilder strSqlCol = new StringBuilder();
            // Two grouping columns give one row per pair of source and detail. Both default orders
            // sort by source and then detail, so the details of one source sit together.
            strSqlCol.Append("SELECT B.BSSOURCE,B.BSSOURCEDETAIL");
            foreach (MonthDataSet md in monthlist)
            {
                if (profitfieldset.RMBDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBDR ");
                if (profitfieldset.RMBCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBCR ");
                if (profitfieldset.USDDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDDR ");
                if (profitfieldset.USDCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDCR ");
                if (profitfieldset.OTDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTDR ");
                if (profitfieldset.OTCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTCR ");
                if (profitfieldset.TTLDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLDR ");
                if (profitfieldset.TTLCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLCR ");
                if (profitfieldset.RMBPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR-G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBPROFIT ");
                if (profitfieldset.USDPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR-G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDPROFIT ");
                if (profitfieldset.OTPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR-G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTPROFIT ");
                if (profitfieldset.TTLPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLPROFIT ");
                if (profitfieldset.TEU)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then B.TEU else 0 end) as ZL" + md.MONTHNO.ToString() + "TEU ");
            }
            strSqlCol.Append(" FROM V_OP_BILL B ");
            strSqlCol.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlCol.Append(" Where " + condition);
            }
            // Both columns appear in the GROUP BY, as SQL Server requires for every non-aggregated
            // column in the SELECT list.
            strSqlCol.Append(" Group by B.BSSOURCE,B.BSSOURCEDETAIL ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strSqlCol.Append(" order by " + sortstr);
                }
                else
                {
                    strSqlCol.Append(" order by B.BSSOURCE,B.BSSOURCEDETAIL");
                }
                JsonResponse ret = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSqlCol.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSqlCol.Append(" order by " + sortstring);
            }
            else
            {
                strSqlCol.Append(" order by B.BSSOURCE,B.BSSOURCEDETAIL");
            }
            List<CustomDbParamter> lstP = new List<CustomDbParamter>();
            CustomDbParamter procP = new CustomDbParamter();
            procP.ParameterName = "@sSQL";
            procP.DbType = System.Data.DbType.String;
            procP.Direction = System.Data.ParameterDirection.Input;
            procP.Value = strSqlCol.ToString();
            lstP.Add(procP);

            DBDataSetResult dsDBResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstP, "Result_Set");
            string strResult = RptHelper.GetRptJsonResult(start, limit, dsDBResult, "Result_Set", true, null, string.Empty);
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 月利润统计合计
        /// </summary>
        /// <returns></returns>
        public ContentResult SumListData(int start, int limit, string condition, string sort, string printstr, string startmonth, string endmonth)
        {
            condition = MsRptNoTotalController.WrapCondition(condition);
            //权限范围计算
            string rangstr = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangstr;
                }
                else
                {
                    condition = rangstr;
                }
            }
            List<MonthDataSet> monthlist = GetMonthList(startmonth, endmonth);
            ProfitFieldSet profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            //构造行数据 
            StringBuilder strSqlCol = new StringBuilder();
            // The constant column NO precedes the sums. With no GROUP BY, the sums run over every
            // selected bill and exactly one row comes back; if no bill matches, that row holds
            // NULL sums.
            strSqlCol.Append("SELECT  1 as NO");
            foreach (MonthDataSet md in monthlist)
            {
                if (profitfieldset.RMBDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBDR ");
                if (profitfieldset.RMBCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBCR ");
                if (profitfieldset.USDDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDDR ");
                if (profitfieldset.USDCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDCR ");
                if (profitfieldset.OTDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTDR ");
                if (profitfieldset.OTCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTCR ");
                if (profitfieldset.TTLDR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLDR ");
                if (profitfieldset.TTLCR)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLCR ");
                if (profitfieldset.RMBPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.RMBDR-G.RMBCR else 0 end) as ZL" + md.MONTHNO.ToString() + "RMBPROFIT ");
                if (profitfieldset.USDPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.USDDR-G.USDCR else 0 end) as ZL" + md.MONTHNO.ToString() + "USDPROFIT ");
                if (profitfieldset.OTPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.OTDR-G.OTCR else 0 end) as ZL" + md.MONTHNO.ToString() + "OTPROFIT ");
                if (profitfieldset.TTLPROFIT)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then G.TTLDR-G.TTLCR else 0 end) as ZL" + md.MONTHNO.ToString() + "TTLPROFIT ");
                if (profitfieldset.TEU)
                    strSqlCol.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + md.MONTHFIELDNAME + "' then B.TEU else 0 end) as ZL" + md.MONTHNO.ToString() + "TEU ");
            }
            strSqlCol.Append(" FROM V_OP_BILL B ");
            strSqlCol.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSqlCol.Append(" Where " + condition);
            }
            // No ORDER BY is added in either mode, since the single row needs none; this action
            // also takes no sortstr.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse ret = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSqlCol.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            List<CustomDbParamter> lstP = new List<CustomDbParamter>();
            CustomDbParamter procP = new CustomDbParamter();
            procP.ParameterName = "@sSQL";
            procP.DbType = System.Data.DbType.String;
            procP.Direction = System.Data.ParameterDirection.Input;
            procP.Value = strSqlCol.ToString();
            lstP.Add(procP);

            DBDataSetResult dsDBResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", lstP, "Result_Set");
            // start and limit are still passed to the paging helper, though the result holds one
            // row.
            string strResult = RptHelper.GetRptJsonResult(start, limit, dsDBResult, "Result_Set", true, null, string.Empty);
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取权限分析数据
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Reads the user's entry in VW_User_Authority and turns its visible range into a WHERE
            // fragment over alias B. The department branch runs only when tb is "index", which
            // every list action here passes.
            string strResult = "";
            var strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // USERID is bound as a parameter. The NAME literal fixes which authority entry is
            // read, and rows with ISDELETE other than 0 are ignored.
            strSql.Append("  where [NAME]='modMonthProfitreportRange' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at "4", so a user with no matching authority row gets 1=2 and sees
            // nothing.
            string visiblerange = "4";
            string oplerange = "4";
            Database oDataBase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand oCmd = oDataBase.GetSqlStringCommand(strSql.ToString());
            oDataBase.AddInParameter(oCmd, "@USERID", System.Data.DbType.String, userid);
            using (System.Data.IDataReader oReader = oDataBase.ExecuteReader(oCmd))
            {
                // Only the first row read is used; break stops after it, and the row order is
                // whatever the database returns.
                while (oReader.Read())
                {
                    visiblerange = Convert.ToString(oReader["VISIBLERANGE"]);
                    oplerange = Convert.ToString(oReader["OPERATERANGE"]);
                    break;
                }
                oReader.Close();
            }
            // Range 4 yields 1=2, which never holds, so the report query still runs but returns no
            // rows.
            if (visiblerange == "4")
            {
              strResult = "1=2";
            }
            else if (visiblerange == "3")
            {
                // Range 3 keeps bills where the user's show name equals B.OP or B.SALE. usercode
                // comes from the session's SHOWNAME, so matching is on the display name, and the
                // parentheses keep the OR together once the caller joins the filter with " and ".
                strResult = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
            }
            else if (visiblerange == "2")
            {
                // Range 2 with tb "index" covers everyone in the same company and department.
                // RangeDA supplies the department name for userid, then users found in both
                // user_company and user_baseinfo with that name are listed by SHOWNAME.
                if (tb == "index")
                {
                    CalbeRo.EntityDA.RangeDA deptda = new CalbeRo.EntityDA.RangeDA();
                    string deptname = deptda.GetDEPTNAME(userid);
                    StringBuilder oSb = new StringBuilder();
                    oSb.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database dataBase = DatabaseFactory.CreateDatabase();
                    System.Data.Common.DbCommand deptCmd = dataBase.GetSqlStringCommand(oSb.ToString());
                    dataBase.AddInParameter(deptCmd, "@COMPANYID", System.Data.DbType.String, companyid);
                    dataBase.AddInParameter(deptCmd, "@DEPTNAME", System.Data.DbType.String, deptname);
                    using (System.Data.IDataReader dataReader = dataBase.ExecuteReader(deptCmd))
                    {
                        strResult = "";
                        while (dataReader.Read())
                        {
                            // The first user opens the parenthesis and each later user adds " or".
                            // For users P and Q, the string becomes " (B.OP='P' OR B.SALE='P' or
                            // B.OP='Q' OR B.SALE='Q')" once the closing bracket is added below.
                            if (strResult == "")
                                strResult = " (B.OP='" + SqlQuote(Convert.ToString(dataReader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dataReader["SHOWNAME"])) + "'";
                            else
                                strResult = strResult + " or B.OP='" + SqlQuote(Convert.ToString(dataReader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(dataReader["SHOWNAME"])) + "'";

                        }
                        // If no user is found, the string stays empty and becomes 1=2, so a
                        // department that resolves to nobody hides every bill instead of removing
                        // the filter.
                        strResult = strResult == "" ? "1=2" : strResult + ")";
                        dataReader.Close();
                    }
                }
                else
                {
                    // Range 2 with any other tb uses the same company filter as range 1; only
                    // B.Corpid is upper-cased, while companyid is compared as given.
                    strResult = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range 1 shows every bill of the session's company.
                strResult = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
            }
            // A visible range other than 1 to 4 falls through with an empty string, which the
            // callers treat as no filter.
            return strResult;
        }

        /// <summary>
        /// Doubles each apostrophe so a value can sit inside a single-quoted SQL literal; for
        /// example, a'b becomes a''b. A null value stays null, and string concatenation then
        /// inserts nothing.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 获取月利润统计月字段列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetMonthsData(string startmonth, string endmonth)
        {
            // Uses the three-argument GetMonthList, so every month entry also carries the
            // company's field flags. The client gets the same MONTHNO numbering that the list
            // actions put into their aliases.
            List<ProfitMonthFieldSet> result = GetMonthList(startmonth, endmonth, Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize<g<bool, string, List<ProfitMonthFieldSet>>>(new g<bool, string, List<ProfitMonthFieldSet>>(true, "查询成功", result.ToList<ProfitMonthFieldSet>()));
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取月利润统计月字段列表
        /// </summary>
        /// <returns></returns>
        public static List<ProfitMonthFieldSet> GetMonthList(string startmonth, string endmonth, string companyid)
        {
            // Only the year and month parts of each argument are read here. A start in month 11 of
            // year Y and an end in month 2 of year Y+1 give startnum 12Y+11 and endnum 12Y+14, so
            // monthnum is 4.
            string[] s = startmonth.Split('-');
            string[] s1 = endmonth.Split('-');
            int startnum = Convert.ToInt16(s[0]) * 12 + Convert.ToInt16(s[1]);
            int endnum = Convert.ToInt16(s1[0]) * 12 + Convert.ToInt16(s1[1]);
            // If endmonth is earlier than startmonth, monthnum is zero or negative; the loop never
            // runs and an empty list comes back.
            int monthnum = endnum - startnum + 1;
            // startmonth as a whole must match yyyy-MM-dd or ParseExact throws. Its day carries
            // into firstdt, and AddMonths may lower it in short months, but only the year and
            // month are used below.
            DateTime firstdt = DateTime.ParseExact(startmonth, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            List<ProfitMonthFieldSet> result = new List<ProfitMonthFieldSet>();
            string month = "";
            // Flags are read once and copied into every month, so all months expose the same
            // fields.
            ProfitFieldSet profitfieldset = GetProfitFieldSet(companyid);
            for (int i = 0; i < monthnum; i++)
            {
                ProfitMonthFieldSet pro = new ProfitMonthFieldSet();
                // MONTHNAME is the display label, while MONTHFIELDNAME in yyyy/MM form is compared
                // against the first seven characters of OPDATE in style 111.
                pro.MONTHNAME = firstdt.ToString("yyyy年MM月");
                pro.MONTHNO = i;
                month = firstdt.Month.ToString();
                // Padding turns month 3 into "03"; without it, "yyyy/3" would never equal the
                // seven-character date prefix in the SQL.
                if (month.Length==1) month="0"+month;
                pro.MONTHFIELDNAME = firstdt.Year.ToString() + "/" + month;
                pro.RMBDR = profitfieldset.RMBDR;
                pro.RMBCR = profitfieldset.RMBCR;
                pro.USDDR = profitfieldset.USDDR;
                pro.USDCR = profitfieldset.USDCR;
                pro.OTDR = profitfieldset.OTDR;
                pro.OTCR = profitfieldset.OTCR;
                pro.TTLDR = profitfieldset.TTLDR;
                pro.TTLCR = profitfieldset.TTLCR;
                pro.RMBPROFIT = profitfieldset.RMBPROFIT;
                pro.USDPROFIT = profitfieldset.USDPROFIT;
                pro.OTPROFIT = profitfieldset.OTPROFIT;
                pro.TTLPROFIT = profitfieldset.TTLPROFIT;
                pro.TEU = profitfieldset.TEU;
                result.Add(pro);
                firstdt=firstdt.AddMonths(1);
            }
            return result;
        }

        /// <summary>
        /// 获取月统计月字段列表
        /// </summary>
        /// <returns></returns>
        public static List<MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            // Same month expansion as the overload above but without flags. The list actions use
            // this one for their pivot columns, and keeping both loops alike gives identical
            // MONTHNO and MONTHFIELDNAME values for the same range.
            string[] s = startmonth.Split('-');
            string[] s1 = endmonth.Split('-');
            int startnum = Convert.ToInt16(s[0]) * 12 + Convert.ToInt16(s[1]);
            int endnum = Convert.ToInt16(s1[0]) * 12 + Convert.ToInt16(s1[1]);
            int monthnum = endnum - startnum + 1;
            DateTime firstdt = DateTime.ParseExact(startmonth, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            List<MonthDataSet> result = new List<MonthDataSet>();
            string month = "";
            for (int i = 0; i < monthnum; i++)
            {
                MonthDataSet pro = new MonthDataSet();
                pro.MONTHNAME = firstdt.ToString("yyyy年MM月");
                pro.MONTHNO = i;
                month = firstdt.Month.ToString();
                if (month.Length == 1) month = "0" + month;
                pro.MONTHFIELDNAME = firstdt.Year.ToString() + "/" + month;
                result.Add(pro);
                // AddMonths crosses year ends, so after month 12 of year Y the next MONTHFIELDNAME
                // is Y+1 with month 01.
                firstdt = firstdt.AddMonths(1);
            }
            return result;
        }

        /// <summary>
        /// 获取利润栏位设置
        /// </summary>
        /// <returns></returns>
        public ContentResult GetProfitFieldSet()
        {
            // Returns the session company's flags as JSON; a company with no saved row receives a
            // default-constructed ProfitFieldSet.
            ProfitFieldSet profitfieldset = null;
            profitfieldset = GetProfitFieldSet(Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize<g<bool, string,ProfitFieldSet>>(new g<bool, string, ProfitFieldSet>(true, "查询成功", profitfieldset));
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取利润栏位设置
        /// </summary>
        /// <returns></returns>
        public static ProfitFieldSet GetProfitFieldSet(string companyid)
        {
            // Reads every row for the company, though only the first is returned below;
            // SaveProfitFieldSet deletes before inserting, so each save leaves the company with
            // the single posted row.
            var sql = new StringBuilder("SELECT GID,RMBDR,RMBCR,USDDR,USDCR,OTDR,OTCR,TTLDR,TTLCR,RMBPROFIT,USDPROFIT,OTPROFIT,TTLPROFIT,TEU from sys_profitfieldset");
            sql.Append(" Where COMPANYID=@COMPANYID");
            Database oDataBase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand oCmd = oDataBase.GetSqlStringCommand(sql.ToString());
            oDataBase.AddInParameter(oCmd, "@COMPANYID", System.Data.DbType.String, companyid);
            List<ProfitFieldSet> result = new List<ProfitFieldSet>();
            using (System.Data.IDataReader reader = oDataBase.ExecuteReader(oCmd))
            {
                while (reader.Read())
                {
                    ProfitFieldSet pro = new ProfitFieldSet();
                    pro.GID = Convert.ToString(reader["GID"]);
                    // NULL columns are skipped, leaving that flag at the ProfitFieldSet default;
                    // other values go through Convert.ToBoolean, so a bit value of 1 becomes true.
                    if (reader["RMBDR"]!= DBNull.Value) pro.RMBDR = Convert.ToBoolean(reader["RMBDR"]);
                    if (reader["RMBCR"]!= DBNull.Value) pro.RMBCR = Convert.ToBoolean(reader["RMBCR"]);
                    if (reader["USDDR"]!= DBNull.Value) pro.USDDR = Convert.ToBoolean(reader["USDDR"]);
                    if (reader["USDCR"]!= DBNull.Value) pro.USDCR = Convert.ToBoolean(reader["USDCR"]);
                    if (reader["OTDR"]!= DBNull.Value) pro.OTDR = Convert.ToBoolean(reader["OTDR"]);
                    if (reader["OTCR"] != DBNull.Value) pro.OTCR = Convert.ToBoolean(reader["OTCR"]);
                    if (reader["TTLDR"]!= DBNull.Value) pro.TTLDR = Convert.ToBoolean(reader["TTLDR"]);
                    if (reader["TTLCR"]!= DBNull.Value) pro.TTLCR = Convert.ToBoolean(reader["TTLCR"]);
                    if (reader["RMBPROFIT"]!= DBNull.Value) pro.RMBPROFIT = Convert.ToBoolean(reader["RMBPROFIT"]);
                    if (reader["USDPROFIT"]!= DBNull.Value) pro.USDPROFIT = Convert.ToBoolean(reader["USDPROFIT"]);
                    if (reader["OTPROFIT"] != DBNull.Value) pro.OTPROFIT = Convert.ToBoolean(reader["OTPROFIT"]);
                    if (reader["TTLPROFIT"] != DBNull.Value) pro.TTLPROFIT = Convert.ToBoolean(reader["TTLPROFIT"]);
                    if (reader["TEU"] != DBNull.Value) pro.TEU = Convert.ToBoolean(reader["TEU"]);
                    result.Add(pro);
                }
                reader.Close();
            }
            // With no row, a new ProfitFieldSet is returned instead of null, so callers read flags
            // without a null check.
            if(result.Count>0)  return result[0];
            else return new ProfitFieldSet();
        }

        public ContentResult SaveProfitFieldSet(string data)
        {
            // The posted JSON supplies GID and the flags. COMPANYID is then replaced by the
            // session's value, whatever company the JSON names.
            var obj = JsonConvert.Deserialize<ProfitFieldSet>(data);
            bool bl = true;
            var msg = "";
            obj.COMPANYID = Convert.ToString(Session["COMPANYID"]);
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            if (bl == true)
            {
                Database oDataBase = DatabaseFactory.CreateDatabase();
                using (System.Data.Common.DbConnection oConn = oDataBase.CreateConnection())
                {
                    oConn.Open();
                    // Delete and insert share one transaction, so if either fails, the rollback
                    // leaves the earlier row as it was.
                    System.Data.Common.DbTransaction oTrans = oConn.BeginTransaction();
                    try
                    {
                        // Deleting by company first removes every earlier row for that company,
                        // whatever its GID, before the posted row is inserted.
                        System.Data.Common.DbCommand dbcmd = oDataBase.GetSqlStringCommand("delete from sys_profitfieldset where COMPANYID=@COMPANYID ");
                        dbcmd.Parameters.Clear();
                        oDataBase.AddInParameter(dbcmd, "@COMPANYID", System.Data.DbType.String, Convert.ToString(Session["COMPANYID"]));
                        oDataBase.ExecuteNonQuery(dbcmd, oTrans);
                        System.Data.Common.DbCommand dbcmd1 = oDataBase.GetSqlStringCommand("insert into sys_profitfieldset (GID,COMPANYID,RMBDR,RMBCR,USDDR,USDCR,OTDR,OTCR,TTLDR,TTLCR,RMBPROFIT,USDPROFIT,OTPROFIT,TTLPROFIT,TEU) \r\n" +
"                                   values (@GID,@COMPANYID ,@RMBDR,@RMBCR,@USDDR,@USDCR,@OTDR,@OTCR,@TTLDR,@TTLCR,@RMBPROFIT,@USDPROFIT,@OTPROFIT,@TTLPROFIT,@TEU) ");
                        dbcmd1.Parameters.Clear();
                        // GID is written exactly as posted; no identifier is generated here.
                        oDataBase.AddInParameter(dbcmd1, "@GID", System.Data.DbType.String, obj.GID);
                        oDataBase.AddInParameter(dbcmd1, "@COMPANYID", System.Data.DbType.String, obj.COMPANYID);
                        oDataBase.AddInParameter(dbcmd1, "@RMBDR", System.Data.DbType.Boolean, obj.RMBDR);
                        oDataBase.AddInParameter(dbcmd1, "@RMBCR", System.Data.DbType.Boolean, obj.RMBCR);
                        oDataBase.AddInParameter(dbcmd1, "@USDDR", System.Data.DbType.Boolean, obj.USDDR);
                        oDataBase.AddInParameter(dbcmd1, "@USDCR", System.Data.DbType.Boolean, obj.USDCR);
                        oDataBase.AddInParameter(dbcmd1, "@OTDR", System.Data.DbType.Boolean, obj.OTDR);
                        oDataBase.AddInParameter(dbcmd1, "@OTCR", System.Data.DbType.Boolean, obj.OTCR);
                        oDataBase.AddInParameter(dbcmd1, "@TTLDR", System.Data.DbType.Boolean, obj.TTLDR);
                        oDataBase.AddInParameter(dbcmd1, "@TTLCR", System.Data.DbType.Boolean, obj.TTLCR);
                        oDataBase.AddInParameter(dbcmd1, "@RMBPROFIT", System.Data.DbType.Boolean, obj.RMBPROFIT);
                        oDataBase.AddInParameter(dbcmd1, "@USDPROFIT", System.Data.DbType.Boolean, obj.USDPROFIT);
                        oDataBase.AddInParameter(dbcmd1, "@OTPROFIT", System.Data.DbType.Boolean, obj.OTPROFIT);
                        oDataBase.AddInParameter(dbcmd1, "@TTLPROFIT", System.Data.DbType.Boolean, obj.TTLPROFIT);
                        oDataBase.AddInParameter(dbcmd1, "@TEU", System.Data.DbType.Boolean, obj.TEU);
                        oDataBase.ExecuteNonQuery(dbcmd1, oTrans);
                        oTrans.Commit();
                        result.Success = true;
                        result.Message = "保存成功！";
                    }
                    catch (Exception)
                    {
                        // Any exception rolls back both statements and returns a fixed message;
                        // the exception itself is not passed on.
                        oTrans.Rollback();
                        result.Success = false;
                        result.Message = "保存出现错误，请重试或联系系统管理员";
                    }
                }
                // The outcome held in result is copied into a JsonResponse, so the client receives
                // only Success and Message.
                JsonResponse ret = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
            else
            {
                JsonResponse ret = new JsonResponse
                {
                    Success = false,
                    Message = msg + "重复,不允许保存！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(ret) };
            }
        }
    }
}
