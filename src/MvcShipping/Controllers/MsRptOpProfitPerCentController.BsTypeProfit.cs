/*
 * Builds a profit-detail report of bills joined to their gain summaries and returns it as one
 * JavaScript array-literal string. The private builder assembles a parameterised SQL text in which
 * the same set of optional filters is appended five times: once inside each of four scalar
 * subqueries (RMB, USD, OT and TTL totals) and once on the outer row query. Each row therefore
 * carries its own amounts next to grand totals for the whole filtered set. The public action reads
 * COMPANYID from the session and hands it, with its filter arguments, to
 * GetCompareBsTypeArrearageInfoList, returning that method's string unchanged.
 */
namespace CalbeRo.MvcShipping.Controllers
{
    using System.Web.Mvc;
    using System.Text;
    using System.Data;
    using System;
    using Newtonsoft.Json.Linq;
    using System.Web;
    using Newtonsoft.Json;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Web.UI;

    public partial class MsRptOpProfitPerCentController : Controller
    {
        #region 根据是否是价格BG查询毛利明细
        /// <summary>
        /// Runs one query and serialises each row into a JavaScript object literal. Every filter
        /// argument is optional: an empty string, or the text "undefined" or "null" as a browser
        /// client may send it, leaves that filter out. objName, when present, replaces strBSTYPE as
        /// the BSTYPE filter. Date bounds are passed through as text and compared by the database.
        /// </summary>
        private string GetCompareBsTypeGainInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO,
            string strEXPDATEBGN, string strEXPDATEEND,
            string strETDDATEBGN, string strETDDATEEND,
            string strACCDATEBGN, string strACCDATEEND
            )
        {
            StringBuilder strSql = new StringBuilder();
            // Appended as "and 1=1" at the end of the outer WHERE. The string is never empty, so
            // that clause is always added, and it matches every row.
            string sqlWhere = "1=1";
            // Null arguments become empty strings here, so the sentinel checks below only need to
            // compare against "", "undefined" and "null". objName is not normalised and is handled
            // separately.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";


            // CONVERT style 111 gives yyyy/mm/dd, and the first 10 characters are the whole date.
            // MONTHNAME therefore holds the day, not just the month, and the ORDER BY groups rows
            // by day.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");
            // This is the row's own amount, debit minus credit. The SUM column after it is a total
            // over all matching bills, not over this row.
            strSql.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery is not correlated with the outer row. Its WHERE repeats the outer
            // filters, so it yields one grand total that is identical on every returned row. The
            // NOT NULL tests on the B1 columns make the left join behave like an inner join.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1  ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO  ");
            strSql.AppendLine("where A1.BSTYPE is not NULL and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            // The filter block below is duplicated in all five places. Adding or changing a filter
            // means editing each copy, or the totals and the rows will cover different bills.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A1.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A1.SALE=@SALES");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A1.OP=@OP");
            }

            // An empty objName passes this test, because only null, "undefined" and "null" are
            // excluded. In that case the filter becomes BSTYPE equal to an empty string and
            // strBSTYPE is ignored.
            if ((objName != "undefined" && objName != null) && objName != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@OBJNAME ");
            }
            else
            {
                if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    strSql.AppendLine("and A1.BSTYPE=@BSTYPE");
                }
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A1.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A1.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A1.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the RMB subquery. Its totals include only bills whose RMB debit and credit
            // are both non-null, which is a different condition from the one the outer query
            // applies.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");
            strSql.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // USD total over the filtered set. It is built the same way as the RMB one, but with
            // its own NOT NULL test on the USD columns.
            strSql.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2  ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO  ");
            strSql.AppendLine("where A2.BSTYPE is not NULL and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A2.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A2.SALE=@SALES");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A2.OP=@OP");
            }

            if ((objName != "undefined" && objName != null) && objName != "null")
            {
                strSql.AppendLine("and A2.BSTYPE=@OBJNAME ");
            }
            else
            {
                if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    strSql.AppendLine("and A2.BSTYPE=@BSTYPE");
                }
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A2.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A2.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A2.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMUSDAMOUNT, ");
            strSql.AppendLine("(B.OTDR-B.OTCR) AS OTAMOUNT, ");
            // OT total, aliased A4/B4. The alias numbering does not follow column order: the TTL
            // subquery below uses A3/B3.
            strSql.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4  ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO  ");
            strSql.AppendLine("where A4.BSTYPE is not NULL and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A4.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A4.SALE=@SALES");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A4.OP=@OP");
            }

            if ((objName != "undefined" && objName != null) && objName != "null")
            {
                strSql.AppendLine("and A4.BSTYPE=@OBJNAME ");
            }
            else
            {
                if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    strSql.AppendLine("and A4.BSTYPE=@BSTYPE");
                }
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A4.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A4.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A4.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMOTAMOUNT, ");
            strSql.AppendLine("(B.TTLDR-B.TTLCR) AS TTLAMOUNT,  ");
            // TTL total. Its NOT NULL test matches the outer query's test on TTLDR and TTLCR. So
            // whenever at least one outer row exists, this SUM covers that row and is non-null,
            // which the decimal.Parse below relies on.
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3  ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO  ");
            strSql.AppendLine("where A3.BSTYPE is not NULL and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A3.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A3.SALE=@SALES");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A3.OP=@OP");
            }

            if ((objName != "undefined" && objName != null) && objName != "null")
            {
                strSql.AppendLine("and A3.BSTYPE=@OBJNAME ");
            }
            else
            {
                if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    strSql.AppendLine("and A3.BSTYPE=@BSTYPE");
                }
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A3.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A3.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A3.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMTTLAMOUNT, ");
            strSql.AppendLine("A.INPUTBY ");
            // Outer row source. The left join combined with the NOT NULL test on B.TTLDR and
            // B.TTLCR drops bills that have no gain summary.
            strSql.AppendLine("from v_op_bill as A ");
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Rows with a null BSTYPE are excluded here and in every subquery.
            strSql.AppendLine("where A.BSTYPE is not NULL ");
            strSql.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A.SALE=@SALES");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A.OP=@OP");
            }

            if ((objName != "undefined" && objName != null) && objName != "null")
            {
                // When objName is given, it alone decides the BSTYPE filter for the rows and for
                // all four totals.
                strSql.AppendLine("and A.BSTYPE=@OBJNAME ");

            }
            else
            {
                if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    strSql.AppendLine("and A.BSTYPE=@BSTYPE");
                }
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(sqlWhere))
            {
                strSql.AppendLine("and " + sqlWhere);
            }
            // Sorts by the yyyy/mm/dd day string, which orders correctly as text. Within a day,
            // rows are sorted by ascending TTLAMOUNT.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");


            // With no name, the Enterprise Library factory uses the default database from
            // configuration.
            Database dataBase = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand cmd = dataBase.GetSqlStringCommand(strSql.ToString());
            // All sixteen parameters are always added, even when their clause was not appended. A
            // parameter with no matching @name in the text is sent but never referenced.
            dataBase.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? string.Empty);
            // The end bound gets " 23:59:59" appended, so "<=" covers the whole end day. For
            // example, an end date "D" becomes "D 23:59:59". When the end date is empty the value
            // is just " 23:59:59", but no clause refers to it.
            dataBase.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            dataBase.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? string.Empty);
            dataBase.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            dataBase.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            dataBase.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            dataBase.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? string.Empty);
            dataBase.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? string.Empty);
            dataBase.AddInParameter(cmd, "@OP", DbType.String, strOP ?? string.Empty);
            // objName can still be null at this point, so it falls back to an empty string. All
            // other arguments were already normalised at the top of the method.
            dataBase.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? string.Empty);
            dataBase.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            dataBase.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? string.Empty);
            dataBase.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? string.Empty);
            dataBase.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? string.Empty);
            dataBase.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
            dataBase.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? string.Empty);
            // The result is built by plain string concatenation, one object per row, each followed
            // by a comma.
            string jsonPara = string.Empty;
            jsonPara = "[";

            // The reader is disposed by the using block even if parsing a row throws.
            using (System.Data.IDataReader rdr = dataBase.ExecuteReader(cmd))
            {
                int irow = 1;
                while (rdr.Read())
                {
                    // Each row adds "{", then the fields, then "},". Text fields are escaped, but
                    // the amount fields are written as produced by Convert.ToString and are not
                    // escaped.
                    jsonPara += "{";

                    // Keys are written without quotes and every value, numbers included, is a
                    // quoted string, so the page must read this as a JavaScript object literal.
                    // Text field values are escaped for a JavaScript string literal.
                    jsonPara += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["MONTHNAME"])) + "\""
                        + ",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["MBLNO"])) + "\""
                        + ",CUSTOMERNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["CUSTOMERNAME"])) + "\""
                        + ",CNTRTOTAL:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["CNTRTOTAL"])) + "\""
                        + ",PORTDISCHARGE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["PORTDISCHARGE"])) + "\""
                        + ",OP:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["OP"])) + "\""
                        + ",SALE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["SALE"])) + "\""
                        + ",BSSOURCE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["BSSOURCE"])) + "\""
                        + ",BSTYPE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["BSTYPE"])) + "\""
                        + ",LANE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["LANE"])) + "\""
                        + ",RMBAMOUNT:\"" + Convert.ToString(rdr["RMBAMOUNT"]) + "\""
                        + ",SUMRMBAMOUNT:\"" + Convert.ToString(rdr["SUMRMBAMOUNT"]) + "\""
                        + ",USDAMOUNT:\"" + Convert.ToString(rdr["USDAMOUNT"]) + "\""
                        + ",SUMUSDAMOUNT:\"" + Convert.ToString(rdr["SUMUSDAMOUNT"]) + "\""
                        + ",OTAMOUNT:\"" + Convert.ToString(rdr["OTAMOUNT"]) + "\""
                        + ",SUMOTAMOUNT:\"" + Convert.ToString(rdr["SUMOTAMOUNT"]) + "\""
                        + ",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(rdr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(rdr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(rdr["INPUTBY"])) + "\"";


                    // Every object ends with a comma. The trailing one after the last object is
                    // removed after the loop.
                    jsonPara += "},";
                    irow++;
                }
                rdr.Close();
            }

            // With no rows, the string is just "[" and nothing is trimmed, so the result is "[]".
            if (jsonPara.EndsWith(","))
            {
                jsonPara = jsonPara.Substring(0, jsonPara.Length - 1);
            }
            // Closes the array. The caller receives the text as is, an array of objects with
            // unquoted keys and string values.
            jsonPara += "]";


            return jsonPara;
        }
        #endregion

       
        #region 根据是否 是价格BG, 查询毛利--钉行程
        /// <summary>
        /// Public controller action, so its parameters are bound by MVC from the request. Missing
        /// values arrive as null, and the page may send "undefined" or "null" as text.
        /// </summary>
        public string GetCompareBsTypeArrearageInfo(
            string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL,
            string strVOYNO,
            string strEXPDATEBGN, string strEXPDATEEND,
            string strETDDATEBGN, string strETDDATEEND,
            string strACCDATEBGN, string strACCDATEEND)
        {
            // The company ID comes from the session, not from the request. A missing session value
            // converts to an empty string or null, depending on what Convert.ToString returns for
            // that object.
            string returnStr = GetCompareBsTypeArrearageInfoList(System.Convert.ToString(this.Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL,
                strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);

            return returnStr;
        }
        #endregion

    }
}
