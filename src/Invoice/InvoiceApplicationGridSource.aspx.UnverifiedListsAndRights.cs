/*
 * Builds the text payloads and permission answers behind the invoice application grids.
 * GetProfitValue nets a table of fee rows into RMB and USD totals, using Round for two-decimal
 * conversions. The fee-list and invoice-list methods each turn the page's strSearch field into SQL
 * AND clauses, run a query through InvoiceDA, and return either a row count or a page of rows as a
 * JavaScript object literal. Paging reads the iCurrentPage and iShowPage fields, and the fee list
 * also reads a DataTable kept in Session under strCacheName. The two Validate methods map a user's
 * module rights to 1 or -1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Nets every row into currency totals according to tempSettleType: 1 converts everything
        /// to RMB, 2 converts everything to USD, and 3 keeps RMB and USD apart. Rows whose FEETYPE
        /// is 收 add to a total and all other rows subtract. Rows in a currency other than USD or
        /// RMB are skipped, and any other settle type leaves both totals at zero. The result always
        /// has the form {"verify":[{"rmb":x,"usd":y,"state":1}]}.
        /// </summary>
        private string GetProfitValue(DataTable tempDataTable, decimal tempExchangeRate, int tempSettleType)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("\"verify\":");//币值验证
            strBuilder.Append("[");
            strBuilder.Append("{");
            // Both totals start at zero, so an empty table or an unknown settle type yields rmb 0
            // and usd 0.
            double iTotalRMB = 0.00;
            double iTotalUSD = 0.00;
            // Each row is read by the column names CURRENCY, FEETYPE and SETTLEMENT. Double.Parse
            // throws on a SETTLEMENT that is empty or not numeric, and that includes a DBNull
            // value, whose ToString is an empty string.
            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                double iRMB = 0.00;
                double iUSD = 0.00;
                double i4And5 = 0.00;
                // Settle type 1 reports everything in RMB. USD amounts are converted at
                // tempExchangeRate and RMB amounts are taken as they are, so iTotalUSD stays at
                // zero.
                if (tempSettleType == 1)
                {
                    if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("USD"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iUSD = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            // The decimal rate is turned into a double by formatting and then
                            // parsing it. The converted amount is rounded to two places for each
                            // row, before it is added. For example, a receivable of 100 USD at a
                            // rate of 6.5 adds 650.00, and a payable of 200 RMB then brings the
                            // total to 450.
                            i4And5 = Round((iUSD * Double.Parse(tempExchangeRate.ToString())), 2);
                            iTotalRMB += i4And5;
                        }
                        else
                        {
                            iUSD = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            i4And5 = Round((iUSD * Double.Parse(tempExchangeRate.ToString())), 2);
                            // A payable row is rounded on its positive value and then negated, so
                            // its magnitude rounds the same way a receivable of the same size
                            // would.
                            i4And5 = (0 - i4And5);
                            iTotalRMB += i4And5;
                        }
                    }
                    else if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("RMB"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iRMB = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            iTotalRMB += iRMB;
                        }
                        else
                        {
                            iRMB = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            iRMB = 0 - iRMB;
                            iTotalRMB += iRMB;
                        }
                    }
                }
                else if (tempSettleType == 2)
                {
                    // Settle type 2 is the mirror of type 1. RMB amounts are divided by the rate
                    // to give USD, and iTotalRMB stays at zero.
                    if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("USD"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iUSD = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            iTotalUSD += iUSD;
                        }
                        else
                        {
                            iUSD = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            iUSD = 0 - iUSD;
                            iTotalUSD += iUSD;
                        }
                    }
                    else if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("RMB"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iRMB = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            // For example, a receivable of 650 RMB at a rate of 6.5 adds 100.00
                            // USD. With a rate of zero, the double division gives infinity or NaN
                            // instead of throwing, and that value flows into the total.
                            i4And5 = Round((iRMB / Double.Parse(tempExchangeRate.ToString())), 2);
                            iTotalUSD += i4And5;
                        }
                        else
                        {
                            iRMB = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            i4And5 = Round((iRMB / Double.Parse(tempExchangeRate.ToString())), 2);
                            i4And5 = (0 - i4And5);
                            iTotalUSD += i4And5;
                        }
                    }
                }
                else if (tempSettleType == 3)
                {
                    // Settle type 3 makes no conversion and does no rounding. Each currency is
                    // summed into its own total, so tempExchangeRate is not used.
                    if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("USD"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iTotalUSD += Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                        }
                        else
                        {
                            i4And5 = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            i4And5 = (0 - i4And5);
                            iTotalUSD += i4And5;
                        }
                    }
                    else if (tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals("RMB"))
                    {
                        if (tempDataTable.Rows[i]["FEETYPE"].ToString().Trim().ToUpper().Equals("收"))
                        {
                            iTotalRMB += Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                        }
                        else
                        {
                            i4And5 = Double.Parse(tempDataTable.Rows[i]["SETTLEMENT"].ToString());
                            i4And5 = (0 - i4And5);
                            iTotalRMB += i4And5;
                        }
                    }
                }
            }

            // The totals are joined to the text with double's default ToString, so they carry full
            // precision and current-culture formatting, not a fixed two-decimal form.
            strBuilder.Append("\"rmb\":" + iTotalRMB + ",");
            strBuilder.Append("\"usd\":" + iTotalUSD + ",");
            strBuilder.Append("\"state\":1");
            strBuilder.Append("}");
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Rounds v to x decimal places with halves going away from zero. The sign is removed
        /// first, so a negative input rounds the same as its positive counterpart. The x is
        /// expected to be between 0 and 9, because times is an int and 10 to the power 10 does not
        /// fit in one.
        /// </summary>
        private double Round(double v, int x)
        {
            // v = 3.1614 x = 3  -> 3.161
            // v = 3.1614 x = 2  -> 3.16
            // v = 3.1614 x = 1  -> 3.2     
            // v = 3.1514 x = 1  -> 3.2     
            //四舍五入（负数也适用） 
            //v:输入数 
            //x:保留小数位数 
            bool bminus = false;
            // Working on the absolute value lets Math.Floor(v + 0.5) act as round-half-up. Without
            // this step, a negative half such as -2.5 would floor toward -2 instead of reaching
            // -3.
            if (v < 0.0)
            {
                bminus = true;
                v = -v;
            }
            //计算进位 
            int times = 1;
            // times becomes 10 to the power x, for example 100 when x is 2. When x is 0 or
            // negative, the loop does not run and times stays at 1, which rounds to a whole
            // number.
            for (int i = 1; i <= x; i++)
            {
                times = times * 10;
            }
            // Worked example with v = -3.125 and x = 2. The magnitude 3.125 times 100 is 312.5,
            // and adding 0.5 gives 313. Dividing by 100 gives 3.13, and restoring the sign gives
            // -3.13. Inputs that have no exact binary form, such as 2.345, can land just below the
            // half and round down.
            double dResult = Math.Floor(v * times + 0.5);
            v = dResult / times;

            if (bminus) v = -v;
            return v;
        }

        /// <summary>
        /// Counts the fee rows that the paged branch of GetUnverificationFeeList selects for the
        /// invoice tempInvoiceID, so that the grid can work out its page count. It applies the same
        /// search keys, and a null id is treated as an empty string.
        /// </summary>
        private int GetUnverificationFeeListPage(string tempInvoiceID)
        {
            InvoiceDA tempInvoiceDA = new InvoiceDA();
            string strSearchCondition = "";
            // strSearch is read as a flat list of "key":"value" pairs, for example
            // {"cus":"abc","no":"X1"}. A null or blank string adds no filter.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string str;
                    str = strSearch;
                    str = str.Replace("{", "");
                    str = str.Replace("}", "");
                    str = str.Replace("[", "");
                    str = str.Replace("]", "");
                    // The braces and brackets are removed first. Single quotes are then doubled,
                    // because each value is placed inside a quoted SQL literal.
                    str = str.Replace("'", "''");

                    // Pairs are split on commas and each pair is then split on colons. This means
                    // a value that contains a comma or a colon is cut short, and a piece with no
                    // colon makes aa[1] throw IndexOutOfRangeException.
                    string[] tempArrKetValue = str.Split(',');

                    for (int iCon = 0; iCon < tempArrKetValue.Length; iCon++)
                    {
                        string[] aa = tempArrKetValue[iCon].Split(':');

                        // A key with an empty or blank value adds no condition. Keys other than
                        // btime, etime, cus and no are ignored.
                        if (!aa[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (aa[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 20 renders ENTERDATE as yyyy-mm-dd text. The btime and
                                    // etime bounds therefore compare as strings and are inclusive,
                                    // so they need that same zero-padded form to order correctly.
                                    strSearchCondition += string.Format(" AND convert(char(10),A.ENTERDATE,20) >= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.ENTERDATE,20) <= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", aa[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strSearchCondition += string.Format(" AND A.FEENAME LIKE '%{0}%'", aa[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            // Matches the invoice's GID to its BILLNO, and the bill to its fee rows in ch_fee_do
            // (C). Subquery D sums the DOAMOUNT of non-deleted settlement entries that have an
            // INVOICESETTLENO. F keeps only the fees where the invoiced amount minus the settled
            // amount is not zero. For example, 100 invoiced with 30 settled leaves 70, and with no
            // settlement the LEFT JOIN gives 0, which leaves 100.
            string strSql = string.Format(@" select count(*) from
                    (SELECT W.GID,E.CUSTNO,E.MBLNO,E.HBLNO,W.CUSTOMERNAME,W.FEENAME,CASE WHEN W.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,
                    F.TOTALAMOUNT as SETTLEMENT,F.TOTALAMOUNT as UNSETTLE,F.DOAMOUNT as INVOICE,W.UNIT,W.UNITPRICE,W.QUANTITY,W.AMOUNT,W.CURRENCY,
                    W.EXCHANGERATE,W.ENTERDATE,W.BSNO 
                    FROM ch_fee as W INNER JOIN VW_Settlement as E ON W.BSNO = E.BSNO
                    INNER JOIN (SELECT C.FEEID,(C.DOAMOUNT - ISNULL(D.TOTALAMOUNT,0)) as TOTALAMOUNT,C.DOAMOUNT
                    FROM 
                    (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                    FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                    WHERE A.GID = '{0}') AS C
                    
                    LEFT JOIN
                
                    (SELECT B.FEEID,SUM(ISNULL(B.DOAMOUNT,0)) AS TOTALAMOUNT
                    FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                    WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                    GROUP BY INVOICESETTLENO,FEEID ) AS D
                    ON C.FEEID = D.FEEID
                    WHERE ((ISNULL(C.DOAMOUNT,0) - ISNULL(TOTALAMOUNT,0)) <> 0)) AS F ON W.GID = F.FEEID
                    {1}) as L ", (tempInvoiceID ?? "").Replace("'", "''"), strSearchCondition);
            // COUNT(*) always returns exactly one row, so reading the cell at [0][0] and parsing
            // it as an int is what turns the query result into the page total.
            int iResultCount = int.Parse(tempInvoiceDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());

            return iResultCount;
        }

        /// <summary>
        /// Returns the open fee rows for one invoice as {rows:[{id:"GID",data:[check,
        /// ...columns]}]}. It filters on strSearch and pages with iCurrentPage and iShowPage. Rows
        /// that already sit in the Session table under strCacheName come back checked, with the
        /// amounts from that table.
        /// </summary>
        private string GetUnverificationFeeList(string tempInvoiceID)
        {
            InvoiceDA tempInvoiceDA = new InvoiceDA();
            DataTable tempInvoiceDT;
            string strSearchCondition = "";
            string strSearchCondition2 = "";
            string strTopSql = "";
            string strLastTopSql = "";
            // The invoice id is quote-doubled once here and reused in every query below. A null id
            // becomes an empty string.
            string strInvoiceID = (tempInvoiceID ?? "").Replace("'", "''");

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string str;
                    str = strSearch;
                    str = str.Replace("{", "");
                    str = str.Replace("}", "");
                    str = str.Replace("[", "");
                    str = str.Replace("]", "");
                    str = str.Replace("'", "''");

                    string[] tempArrKetValue = str.Split(',');

                    for (int iCon = 0; iCon < tempArrKetValue.Length; iCon++)
                    {
                        string[] aa = tempArrKetValue[iCon].Split(':');

                        if (!aa[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (aa[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.ENTERDATE,20) >= '{0}' ", aa[1].Replace("\"", ""));
                                    strSearchCondition2 += string.Format(" AND convert(char(10),C.ENTERDATE,20) >= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.ENTERDATE,20) <= '{0}' ", aa[1].Replace("\"", ""));
                                    strSearchCondition2 += string.Format(" AND convert(char(10),C.ENTERDATE,20) <= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", aa[1].Replace("\"", ""));
                                    strSearchCondition2 += string.Format(" AND C.CUSTOMERNAME LIKE  '%{0}%' ", aa[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strSearchCondition += string.Format(" AND A.FEENAME LIKE '%{0}%'", aa[1].Replace("\"", ""));
                                    strSearchCondition2 += string.Format(" AND C.FEENAME LIKE '%{0}%'", aa[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql = "";

            // Paging is used only when both the page number and the page size are positive.
            // Otherwise the query falls back to a different one with no paging.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The {0} slot gets an empty string, so the first-page query carries no TOP
                    // and returns every matching row in ENTERDATE order.
                    strLastTopSql = "";
                    strSql = string.Format(@" SELECT {0} W.GID,E.CUSTNO,E.MBLNO,E.HBLNO,W.CUSTOMERNAME,W.FEENAME,CASE WHEN W.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,
                        F.TOTALAMOUNT as SETTLEMENT,F.TOTALAMOUNT as UNSETTLE,F.DOAMOUNT as INVOICE,W.UNIT,W.UNITPRICE,W.QUANTITY,W.AMOUNT,W.CURRENCY,
                        W.EXCHANGERATE,W.ENTERDATE,W.BSNO,W.REMARK 
                        FROM ch_fee as W INNER JOIN VW_Settlement as E ON W.BSNO = E.BSNO
                        INNER JOIN (SELECT C.FEEID,(C.DOAMOUNT - ISNULL(D.TOTALAMOUNT,0)) as TOTALAMOUNT,C.DOAMOUNT
                        FROM 
                        (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                        FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE A.GID = '{1}') AS C
                        
                        LEFT JOIN
                    
                        (SELECT B.FEEID,SUM(ISNULL(B.DOAMOUNT,0)) AS TOTALAMOUNT
                        FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                        GROUP BY INVOICESETTLENO,FEEID ) AS D
                        ON C.FEEID = D.FEEID
                        WHERE ((ISNULL(C.DOAMOUNT,0) - ISNULL(TOTALAMOUNT,0)) <> 0)) AS F ON W.GID = F.FEEID
                        {2} ORDER BY W.ENTERDATE DESC ", strLastTopSql, strInvoiceID, strSearchCondition);
                }
                else
                {
                    // From page 2 on, the rows on earlier pages are skipped by excluding the GIDs
                    // that a TOP (size × (page − 1)) subquery returns in the same ENTERDATE DESC
                    // order. The outer TOP size then takes the next block. For example, with size
                    // 20 and page 3, the subquery returns top 40 and the outer query returns the
                    // next 20 rows.
                    strTopSql = "top " + (iShowPage * (iCurrentPage - 1));
                    strLastTopSql = "top " + iShowPage;
                    strSql = string.Format(@" SELECT {2} W.GID,E.CUSTNO,E.MBLNO,E.HBLNO,W.CUSTOMERNAME,W.FEENAME,CASE WHEN W.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,
                        F.TOTALAMOUNT as SETTLEMENT,F.TOTALAMOUNT as UNSETTLE,F.DOAMOUNT as INVOICE,W.UNIT,W.UNITPRICE,W.QUANTITY,W.AMOUNT,W.CURRENCY,
                        W.EXCHANGERATE,W.ENTERDATE,W.BSNO,W.REMARK 
                        FROM ch_fee as W INNER JOIN VW_Settlement as E ON W.BSNO = E.BSNO
                        INNER JOIN (SELECT C.FEEID,(C.DOAMOUNT - ISNULL(D.TOTALAMOUNT,0)) as TOTALAMOUNT,C.DOAMOUNT
                        FROM 
                        (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                        FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE A.GID ='{0}' ) AS C
                        
                        LEFT JOIN
                    
                        (SELECT B.FEEID,SUM(ISNULL(B.DOAMOUNT,0)) AS TOTALAMOUNT
                        FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                        GROUP BY INVOICESETTLENO,FEEID ) AS D
                        ON C.FEEID = D.FEEID
                        WHERE ((ISNULL(C.DOAMOUNT,0) - ISNULL(TOTALAMOUNT,0)) <> 0)) AS F ON W.GID = F.FEEID 
                        WHERE W.GID NOT IN(
                        
                        SELECT {3} GID FROM ch_fee as W INNER JOIN VW_Settlement as E ON W.BSNO = E.BSNO
                        INNER JOIN (SELECT C.FEEID,(C.DOAMOUNT - ISNULL(D.TOTALAMOUNT,0)) as TOTALAMOUNT,C.DOAMOUNT
                        FROM 
                        (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                        FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE A.GID ='{0}' ) AS C
                        
                        LEFT JOIN
                    
                        (SELECT B.FEEID,SUM(ISNULL(B.DOAMOUNT,0)) AS TOTALAMOUNT
                        FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                        WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                        GROUP BY INVOICESETTLENO,FEEID ) AS D
                        ON C.FEEID = D.FEEID
                        WHERE ((ISNULL(C.DOAMOUNT,0) - ISNULL(TOTALAMOUNT,0)) <> 0)) AS F ON W.GID = F.FEEID

                        ORDER BY ENTERDATE DESC)
                        {1}  ORDER BY W.ENTERDATE DESC ", strInvoiceID, strSearchCondition, strLastTopSql, strTopSql);

                }
            }
            else
            {
                // The fallback query works from fee rows, not from F. It joins each fee to the
                // bills of this invoice and keeps fees whose SETTLEMENT differs from AMOUNT. When
                // the bill's AMOUNT differs from its DOAMOUNT, the DOAMOUNT is shown. Otherwise
                // AMOUNT minus SETTLEMENT is shown. For example, AMOUNT 100 with SETTLEMENT 40
                // shows 60.
                strSql = string.Format(@"SELECT A.GID,E.CUSTNO,E.MBLNO,E.HBLNO,A.CUSTOMERNAME,A.FEENAME,CASE WHEN A.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,CASE WHEN B.AMOUNT <> B.DOAMOUNT THEN B.DOAMOUNT ELSE A.AMOUNT - A.SETTLEMENT END as SETTLEMENT,CASE WHEN B.AMOUNT <> B.DOAMOUNT THEN B.DOAMOUNT ELSE A.AMOUNT - A.SETTLEMENT END as UNSETTLE,B.DOAMOUNT as INVOICE,A.UNIT,A.UNITPRICE,A.QUANTITY,A.AMOUNT,
                A.CURRENCY,A.EXCHANGERATE,A.ENTERDATE,A.BSNO,A.REMARK 
                FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID INNER JOIN VW_Settlement as E ON A.BSNO = E.BSNO
                WHERE B.BILLNO IN (
                
                SELECT BILLNO FROM ch_fee_invoice WHERE GID ='{0}' ) AND A.SETTLEMENT <> A.AMOUNT {1}
                
                ORDER BY A.ENTERDATE DESC ", strInvoiceID, strSearchCondition);
            }
            // The result passes through getBillStatusNameTable. The code below uses column 0 as
            // the row id and reads the GID, SETTLEMENT and UNSETTLE columns by name, so the table
            // it returns must still have them.
            tempInvoiceDT = this.getBillStatusNameTable(tempInvoiceDA.GetExcuteSql(strSql).Tables[0]);

            DataTable tempUnSettlementList;
            // The Session table under strCacheName holds the rows the user has already picked. It
            // needs GID, SETTLEMENT and UNSETTLE columns whenever it has rows. If it is missing,
            // an empty table is used, so nothing is marked as checked.
            if (Session[strCacheName] != null)
            {
                tempUnSettlementList = (DataTable)Session[strCacheName];
            }
            else
            {
                tempUnSettlementList = new DataTable();
            }

            // The keys rows, id and data are written without quotes, so the output is a JavaScript
            // object literal and not strict JSON. Every cell value is passed through
            // JavaScriptStringEncode and then wrapped in double quotes.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < tempInvoiceDT.Rows.Count; i++)
            {
                // Column 0, the GID, becomes the row id and is not repeated in data.
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");

                // The first data cell is the check flag. It is "1" when the row's GID matches a
                // row in the Session table and "0" otherwise. The search stops at the first match,
                // so only the first duplicate GID in the cached table is used.
                if (tempUnSettlementList.Rows.Count > 0)
                {
                    int iCheck = 0;
                    for (int j = 0; j < tempUnSettlementList.Rows.Count; j++)
                    {
                        if (tempInvoiceDT.Rows[i]["GID"].ToString().Equals(tempUnSettlementList.Rows[j]["GID"].ToString()))
                        {
                            strBuilder.Append("\"1\",");
                            // For a checked row, the cached SETTLEMENT and UNSETTLE values replace
                            // the amounts from the database before serialization. This way the
                            // grid shows the amounts the user entered earlier, not the freshly
                            // computed ones.
                            tempInvoiceDT.Rows[i]["SETTLEMENT"] = tempUnSettlementList.Rows[j]["SETTLEMENT"].ToString();
                            tempInvoiceDT.Rows[i]["UNSETTLE"] = tempUnSettlementList.Rows[j]["UNSETTLE"].ToString();
                            iCheck++;
                            break;
                        }
                    }
                    if (iCheck == 0)
                    {
                        strBuilder.Append("\"0\",");
                    }
                }
                else
                {
                    strBuilder.Append("\"0\",");
                }

                // The data cells start at column 1 and run to the last column, with no comma after
                // the final cell. A row then has one more data cell than it has non-id columns,
                // because the check flag comes first.
                for (int j = 1; j < tempInvoiceDT.Columns.Count; j++)
                {
                    if (j == (tempInvoiceDT.Columns.Count - 1))
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][j].ToString()) + "\",");
                    }
                }

                // Commas are placed only between row objects, so no row is followed by a trailing
                // comma. An empty result gives {rows:[]}.
                if (i == (tempInvoiceDT.Rows.Count - 1))
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }

            }

            strBuilder.Append("]");
            strBuilder.Append("}");

            return strBuilder.ToString();
        }

        /// <summary>
        /// Counts the invoices that GetUnverificationInvoice lists, applying the same search keys,
        /// so the invoice grid can size its pages. Here btime and etime filter on APPLYTIME, and
        /// "no" searches three number columns.
        /// </summary>
        private int GetUnverificationListPage()
        {
            InvoiceDA tempInvoiceDA = new InvoiceDA();

            string strSearchCondition = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string str;
                    str = strSearch;
                    str = str.Replace("{", "");
                    str = str.Replace("}", "");
                    str = str.Replace("[", "");
                    str = str.Replace("]", "");
                    str = str.Replace("'", "''");

                    string[] tempArrKetValue = str.Split(',');

                    for (int iCon = 0; iCon < tempArrKetValue.Length; iCon++)
                    {
                        string[] aa = tempArrKetValue[iCon].Split(':');

                        if (!aa[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (aa[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // APPLYTIME is compared as yyyy-mm-dd text from style 20, so
                                    // the bounds are inclusive whole days.
                                    strSearchCondition += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", aa[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // The same value is matched as a substring of BILLNO,
                                    // INVOICENO or MBLNO. The three tests are grouped in
                                    // parentheses so that the OR cannot escape the AND chain.
                                    strSearchCondition += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.INVOICENO LIKE '%{0}%' or A.MBLNO LIKE '%{0}%')", aa[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            // An invoice is left out when any fee on its bill has settled sums, from non-deleted
            // entries with an INVOICESETTLENO, that exactly equal its DOAMOUNT. The INNER JOIN to
            // D means that fees with no settlement never cause an exclusion. The invoice must also
            // have at least one ch_fee_do row that points to an existing ch_fee record.
            // strSearchCondition is appended at the end, so each of its clauses begins with AND.
            string strSql = @" SELECT COUNT(*) FROM ch_fee_invoice as A 
            LEFT JOIN [user] AS E ON A.APPLICANT = E.GID
            LEFT JOIN [user] as F ON A.OPERATOR = F.GID
            WHERE A.BILLNO NOT IN(
            
            SELECT BILLNO FROM (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
            FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO) AS C
            INNER JOIN
            (SELECT B.FEEID,SUM(B.DOAMOUNT) AS TOTALAMOUNT
            FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
            WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
            GROUP BY INVOICESETTLENO,FEEID ) AS D
            ON C.FEEID = D.FEEID
            WHERE ((ISNULL(C.DOAMOUNT,0) - TOTALAMOUNT) = 0))
            and A.BILLNO IN(select billno from ch_fee_do where feeid in (select gid from ch_fee))" + strSearchCondition;
            // COUNT(*) returns one row. Its first cell is parsed into the total that the caller
            // uses for page numbers.
            int iResultCount = int.Parse(tempInvoiceDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());

            return iResultCount;
        }

        /// <summary>
        /// Lists one page of invoices using the same membership rule as GetUnverificationListPage,
        /// ordered by BILLNO descending. Each row is serialized as {id:GID, data:["0", ...]}, and
        /// the two CASE columns turn ISNEEDFEE and ISDELETE into 1 or 0.
        /// </summary>
        private string GetUnverificationInvoice()
        {
            InvoiceDA tempInvoiceDA = new InvoiceDA();
            DataTable tempInvoiceDT;
            string strSearchCondition = "";
            string strTopSql = "";
            string strLastTopSql = "";


            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string str;
                    str = strSearch;
                    str = str.Replace("{", "");
                    str = str.Replace("}", "");
                    str = str.Replace("[", "");
                    str = str.Replace("]", "");
                    str = str.Replace("'", "''");

                    string[] tempArrKetValue = str.Split(',');

                    for (int iCon = 0; iCon < tempArrKetValue.Length; iCon++)
                    {
                        string[] aa = tempArrKetValue[iCon].Split(':');

                        if (!aa[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (aa[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchCondition += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", aa[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchCondition += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", aa[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strSearchCondition += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.INVOICENO LIKE '%{0}%' or A.MBLNO LIKE '%{0}%')", aa[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql = "";

            // Both the page number and the page size must be positive. Otherwise the query falls
            // back to one that returns no rows.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // On the first page, TOP page-size is enough, and the search conditions are
                    // appended before ORDER BY.
                    strLastTopSql = "top " + iShowPage;
                    strSql = string.Format(@" SELECT {0} A.GID,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END, A.INVOICENO,A.MBLNO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,E.SHOWNAME,A.APPLYTIME,F.SHOWNAME,A.OPERATETIME FROM ch_fee_invoice as A 
                    LEFT JOIN [user] AS E ON A.APPLICANT = E.GID
                    LEFT JOIN [user] as F ON A.OPERATOR = F.GID
                    WHERE A.BILLNO NOT IN(
                    
                    SELECT BILLNO FROM (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                    FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO) AS C
                    INNER JOIN
                    (SELECT B.FEEID,SUM(B.DOAMOUNT) AS TOTALAMOUNT
                    FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                    WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                    GROUP BY INVOICESETTLENO,FEEID ) AS D
                    ON C.FEEID = D.FEEID
                    WHERE ((ISNULL(C.DOAMOUNT,0) - TOTALAMOUNT) = 0))
                    and A.BILLNO IN(select billno from ch_fee_do where feeid in (select gid from ch_fee))" + strSearchCondition + " ORDER BY A.BILLNO DESC ", strLastTopSql);
                }
                else
                {
                    // From page 2 on, the GIDs of the first size × (page − 1) invoices in the same
                    // BILLNO DESC order are excluded, and the outer TOP takes the next page. For
                    // example, size 10 and page 2 excludes the top 10 and returns the next 10.
                    // This branch has no place where strSearchCondition is inserted.
                    strTopSql = "top " + (iShowPage * (iCurrentPage - 1));
                    strLastTopSql = "top " + iShowPage;
                    strSql = string.Format(@" SELECT {0} A.GID,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END, A.INVOICENO,A.MBLNO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,E.SHOWNAME,A.APPLYTIME,F.SHOWNAME,A.OPERATETIME FROM ch_fee_invoice as A 
                    LEFT JOIN [user] AS E ON A.APPLICANT = E.GID
                    LEFT JOIN [user] as F ON A.OPERATOR = F.GID
                    WHERE A.BILLNO NOT IN(
                    
                    SELECT BILLNO FROM (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                    FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO) AS C
                    INNER JOIN
                    (SELECT B.FEEID,SUM(B.DOAMOUNT) AS TOTALAMOUNT
                    FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                    WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                    GROUP BY INVOICESETTLENO,FEEID ) AS D
                    ON C.FEEID = D.FEEID
                    WHERE ((ISNULL(C.DOAMOUNT,0) - TOTALAMOUNT) = 0))
                    and A.BILLNO IN(select billno from ch_fee_do where feeid in (select gid from ch_fee))
                    
                    AND A.GID NOT IN (SELECT {1} GID FROM ch_fee_invoice 
                    WHERE BILLNO NOT IN( SELECT BILLNO FROM 
                    (SELECT B.FEEID,B.AMOUNT,B.DOAMOUNT,B.BILLNO,INVOICESETTLENO
                    FROM ch_fee_invoice as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO) AS C
                    INNER JOIN
                    (SELECT B.FEEID,SUM(B.DOAMOUNT) AS TOTALAMOUNT
                    FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO
                    WHERE INVOICESETTLENO IS NOT NULL AND ISNULL(B.ISDELETED,0) <> 1
                    GROUP BY INVOICESETTLENO,FEEID) AS D
                    ON C.FEEID = D.FEEID
                    WHERE ((ISNULL(C.DOAMOUNT,0) - TOTALAMOUNT) = 0))
                    and A.BILLNO IN(select billno from ch_fee_do where feeid in (select gid from ch_fee))
                    ORDER BY BILLNO DESC )
                     ORDER BY A.BILLNO DESC ", strLastTopSql, strTopSql);

                }
            }
            else
            {
                // WHERE 1<0 matches nothing, but it keeps the column layout of the paged queries.
                // The serialization below therefore still works and produces {rows:[]}.
                strSql = " SELECT A.GID,A.INVOICETYPE,CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END, A.INVOICENO,A.MBLNO,A.CUSTOMERNAME,A.INVOICECUSTNAME,A.AMOUNT,A.CURRENCY,E.SHOWNAME,A.APPLYTIME,F.SHOWNAME,A.OPERATETIME FROM ch_fee_invoice as A LEFT JOIN [user] as E ON A.APPLICANT = E.GID LEFT JOIN [user] as F ON A.OPERATOR = F.GID WHERE 1<0 ";
            }




            // Column 0 is taken as the row id and the remaining columns are serialized in order,
            // so the column order of the SELECT lists above sets the order of the grid's cells.
            tempInvoiceDT = this.getBillStatusNameTable(tempInvoiceDA.GetExcuteSql(strSql).Tables[0]);

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < tempInvoiceDT.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");

                // Invoice rows are never marked as checked, so the first data cell is always "0".
                // Unlike the fee list, this method does not read the Session table.
                strBuilder.Append("\"0\",");

                for (int j = 1; j < tempInvoiceDT.Columns.Count; j++)
                {
                    if (j == (tempInvoiceDT.Columns.Count - 1))
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempInvoiceDT.Rows[i][j].ToString()) + "\",");
                    }
                }

                if (i == (tempInvoiceDT.Rows.Count - 1))
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }

            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// 验证用户是否享有查看权限
        /// -1 无权限
        /// 1 有权限
        /// </summary>
        /// <returns></returns>
        private int ValidateUserInvoiceApplicationAuthority()
        {
            // Both branches overwrite this value, so the method returns only 1 or -1.
            int iResult = 0;

            // Rights are looked up for strUserID under the module key "modInvoiceAppList".
            CalbeRo.Authority.UserAuthorityManage tempUAM = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modInvoiceAppList");
            // A user has the right when OperateType is neither NULL nor NONE, which means any
            // other AuthorityType level counts as having the right.
            if (tempUAM.OperateType != CalbeRo.Authority.AuthorityType.NULL &&
                tempUAM.OperateType != CalbeRo.Authority.AuthorityType.NONE)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }

            return iResult;
        }

        /// <summary>
        /// 验证用户是否享有制作权限
        /// -1 无权限
        /// 1 有权限
        /// </summary>
        /// <returns></returns>
        private int ValidateUserMakeOutAuthority()
        {
            int iResult = 0;

            // This check follows the same pattern as the viewing check, but uses the module key
            // "modInvoiceManagement". A user with any OperateType other than NULL or NONE gets 1.
            CalbeRo.Authority.UserAuthorityManage tempUAM = new CalbeRo.Authority.UserAuthorityManage(strUserID, "modInvoiceManagement");
            if (tempUAM.OperateType != CalbeRo.Authority.AuthorityType.NULL &&
                tempUAM.OperateType != CalbeRo.Authority.AuthorityType.NONE)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }

            return iResult;
        }
    }
}
