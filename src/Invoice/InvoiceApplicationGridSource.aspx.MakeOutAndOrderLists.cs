/*
 * Builds the data behind this page's invoice grids and export. It covers the invoice make-out list
 * (a JSON-style page or the SQL text saved for Excel export), pending invoice applications,
 * shipping details for business numbers, and the orders and fees still open for invoicing. Search
 * strings of the form {"key":"value",...} are stripped of braces and brackets, split on commas and
 * colons, and each known key adds an AND clause. A visibility clause from UserAuthorityManage is
 * appended, and rows are written as {rows:[{id:"...",data:["0",...]}]} with column 0 as the id.
 * GetSeaeOrderBySearch drops the Session entry named by strOrderCacheName, which
 * GetSelectedOrderFee reads to pre-check fee rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.Authority;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Builds the unpaged make-out query without running it. Its columns differ from
        /// GetMakeOutList: there is no GID, and the type and flag columns come back as display text
        /// rather than 1/0. Its "no" search covers BILLNO and INVOICENO only, while GetMakeOutList
        /// also searches MBLNO.
        /// </summary>
        private string GetMakeOutListExcel()
        {
            InvoiceDA invoiceDA = new InvoiceDA();
            string strSearchSql = "";
            // A null or whitespace-only strSearch adds no search clauses, so only the authority
            // clause filters the rows.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Removing braces and brackets turns {"cus":"ABC","amount1":"100"} into
                    // "cus":"ABC","amount1":"100". The comma split then gives one "key":"value"
                    // segment per criterion.
                    string tempSearch = strSearch;
                    tempSearch = tempSearch.Replace("{", "");
                    tempSearch = tempSearch.Replace("}", "");
                    tempSearch = tempSearch.Replace("[", "");
                    tempSearch = tempSearch.Replace("]", "");
                    // A value that itself contains a comma is cut into extra segments at this
                    // split.
                    string[] tempSearchArr = tempSearch.Split(',');
                    for (int i = 0; i < tempSearchArr.Length; i++)
                    {
                        string tempSqlWhere = tempSearchArr[i];
                        // Element [1] holds only the text between the first and second colon. A
                        // segment with no colon at all makes the [1] access throw
                        // IndexOutOfRangeException.
                        string[] tempSqlWhereArr = tempSqlWhere.Split(':');
                        // Criteria whose value is empty after removing quotes are skipped. Keys
                        // the switch does not know are ignored.
                        if (!tempSqlWhereArr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempSqlWhereArr[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 20 renders APPLYTIME as yyyy-mm-dd hh:mi:ss, and
                                    // char(10) keeps only the date part. The bound is therefore
                                    // compared as text and includes the whole start day. Doubling
                                    // each single quote keeps the value inside the SQL literal.
                                    strSearchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    // The upper bound is also inclusive on the date part, so rows
                                    // from any time on the end day match.
                                    strSearchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    // The customer name matches anywhere in CUSTOMERNAME because
                                    // of the surrounding % wildcards.
                                    strSearchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    strSearchSql += string.Format(" AND (A.BILLNO LIKE '%{0}%' OR A.INVOICENO LIKE '%{0}%') ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "amount1":
                                    // The amount bounds are inclusive and are written as quoted
                                    // literals rather than numbers.
                                    strSearchSql += string.Format(" AND A.AMOUNT >= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "amount2":
                                    strSearchSql += string.Format(" AND A.AMOUNT <= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                            }
                        }
                    }
                }
            }
            string authorityRangeSql = "";
            // Visibility comes from the "modInvoiceManagement" module for the current user. If
            // OperateType is NULL, authorityRangeSql stays empty and the query carries no
            // visibility clause.
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceManagement");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                // The returned fragment is pasted directly after WHERE 1>0 with no connector, so a
                // non-empty value has to begin with its own AND.
                authorityRangeSql = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEMAKEOUT, strShowName, strCompanyID, strDeptName, strUserID);
            }
            //开票趸：GID,发票类型（自由开票、申请开票）,是否需要开具发票FEE,是否删除,
            //开票商,实际开票商,开票金额,账单号,发票号,申请人,申请时间,操作人,操作时间
            string tempSql = " SELECT CASE WHEN A.INVOICETYPE = 1 THEN '申请发票' ELSE '自由发票' END as INVOICETYPE,"
                            + "CASE WHEN A.ISNEEDFEE = 1 THEN '是' ELSE '' END,"
                            + "CASE WHEN A.ISDELETE = 1 THEN '是' ELSE '' END,"
                            + "A.BILLNO,"
                            + "A.INVOICENO,"
                            + "A.CUSTOMERNAME,"
                            + "A.INVOICECUSTNAME,"
                            + "A.AMOUNT,"
                            + "A.CURRENCY,"
                            + "B.SHOWNAME,"
                            + "A.APPLYTIME,"
                            + "C.SHOWNAME,"
                            + "A.OPERATETIME "
                            + " FROM ch_fee_invoice as A "
                            + " LEFT JOIN [user] as B ON A.APPLICANT = B.GID "
                            + " LEFT JOIN [user] as C ON A.OPERATOR = C.GID "
                            + " WHERE 1>0 " + authorityRangeSql + strSearchSql +" ORDER BY BILLNO DESC ";
            // Each call replaces the statement stored under this key. The method returns the same
            // trimmed text it stores.
            Session["InvoiceMakeOutExcelSQL"] = tempSql.Trim();//导出Excel时只执行这里为本会话生成的语句
            return tempSql.Trim();
        }
        /// <summary>
        /// Returns one grid page of make-out records as a JavaScript object literal, using TOP
        /// paging. When iCurrentPage or iShowPage is zero or negative, it returns every matching
        /// row instead.
        /// </summary>
        private string GetMakeOutList()
        {
            InvoiceDA invoiceDA = new InvoiceDA();
            DataTable tempDT = null;
            string strSearchSql = "";
            string strPageSizeSql = "";
            string strPageSqlNotIN = "";
            // The search parsing repeats GetMakeOutListExcel, except that "no" also matches MBLNO.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string tempSearch = strSearch;
                    tempSearch = tempSearch.Replace("{", "");
                    tempSearch = tempSearch.Replace("}", "");
                    tempSearch = tempSearch.Replace("[", "");
                    tempSearch = tempSearch.Replace("]", "");
                    string[] tempSearchArr = tempSearch.Split(',');
                    for (int i = 0; i < tempSearchArr.Length; i++)
                    {
                        string tempSqlWhere = tempSearchArr[i];
                        string[] tempSqlWhereArr = tempSqlWhere.Split(':');
                        if (!tempSqlWhereArr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempSqlWhereArr[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strSearchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strSearchSql += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    strSearchSql += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    // The same escaped value fills all three {0} slots, so one
                                    // term is tried against bill, invoice and MBL numbers.
                                    strSearchSql += string.Format(" AND (A.BILLNO LIKE '%{0}%' OR A.INVOICENO LIKE '%{0}%' OR A.MBLNO LIKE '%{0}%') ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "amount1":
                                    strSearchSql += string.Format(" AND A.AMOUNT >= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "amount2":
                                    strSearchSql += string.Format(" AND A.AMOUNT <= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                            }
                        }
                    }
                }
            }
            string authorityRangeSql = "";
            // An OperateType of NULL leaves authorityRangeSql empty, so no visibility clause is
            // added.
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceManagement");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                authorityRangeSql = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEMAKEOUT, strShowName, strCompanyID, strDeptName, strUserID);
            }
            //开票趸：GID,发票类型（自由开票、申请开票）,是否需要开具发票FEE,是否删除,
            //开票商,实际开票商,开票金额,账单号,发票号,申请人,申请时间,操作人,操作时间
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // The first page needs no skipping and simply takes the top iShowPage rows. For
                // example, iShowPage 20 gives "top 20".
                if (iCurrentPage == 1)
                {
                    strPageSizeSql = "top " + iShowPage.ToString();
                    // The column order here drives the output: column 0 (GID) becomes the row id
                    // and the remaining columns fill data after the checkbox slot. Any column
                    // change has to stay in step with the client grid.
                    string tempSql = " SELECT {0} A.GID,A.INVOICETYPE,"//GID，申请类型
                        + "CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,"//需开发票
                        + "CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,"
                        + "A.BILLNO,"
                        + "A.INVOICENO,"
                        + "A.CUSTOMERNAME,"
                        + "A.INVOICECUSTNAME,"
                        + "A.AMOUNT,"
                        + "A.CURRENCY,"
                        + "B.SHOWNAME,"
                        + "A.APPLYTIME,"
                        + "C.SHOWNAME,"
                        + "A.OPERATETIME "
                        + " FROM ch_fee_invoice as A "
                        + " LEFT JOIN [user] as B ON A.APPLICANT = B.GID "
                        + " LEFT JOIN [user] as C ON A.OPERATOR = C.GID "
                        + " WHERE 1>0 " + authorityRangeSql + strSearchSql + " ORDER BY BILLNO DESC ";
                    // The search text had its braces removed earlier, so string.Format meets only
                    // the {0} placeholder of the template.
                    tempSql = string.Format(tempSql, strPageSizeSql);
                    tempDT = invoiceDA.GetExcuteSql(tempSql).Tables[0];
                }
                else
                {
                    // Pages after the first skip earlier rows with NOT IN. For iCurrentPage 3 and
                    // iShowPage 20, the inner query takes the top 40 GIDs and the outer query
                    // takes the next top 20.
                    strPageSizeSql = "top " + iShowPage.ToString();
                    strPageSqlNotIN = "top " + ((iShowPage) * (iCurrentPage - 1)).ToString();
                    // The inner subquery also aliases ch_fee_invoice as A, so the same authority
                    // and search fragments resolve in both queries. Both queries use ORDER BY
                    // BILLNO DESC so that the skipped rows line up with the earlier pages.
                    string tempSql = " SELECT {0} A.GID,A.INVOICETYPE,"//GID，申请类型
                        + "CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,"//需开发票
                        + "CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,"
                        + "A.BILLNO,"
                        + "A.INVOICENO,"
                        + "A.CUSTOMERNAME,"
                        + "A.INVOICECUSTNAME,"
                        + "A.AMOUNT,"
                        + "A.CURRENCY,"
                        + "B.SHOWNAME,"
                        + "A.APPLYTIME,"
                        + "C.SHOWNAME,"
                        + "A.OPERATETIME "
                        + " FROM ch_fee_invoice as A "
                        + " LEFT JOIN [user] as B ON A.APPLICANT = B.GID "
                        + " LEFT JOIN [user] as C ON A.OPERATOR = C.GID "
                        + " WHERE A.GID NOT IN "
                        + " (SELECT {1} GID FROM ch_fee_invoice as A WHERE 1>0 " + authorityRangeSql + strSearchSql + " ORDER BY BILLNO DESC ) "
                        + authorityRangeSql + strSearchSql + " ORDER BY BILLNO DESC ";

                    // {0} receives the page size and {1} receives the number of rows already
                    // shown.
                    tempSql = string.Format(tempSql, strPageSizeSql, strPageSqlNotIN);
                    tempDT = invoiceDA.GetExcuteSql(tempSql).Tables[0];
                }
            }
            else
            {
                // This branch runs when either paging value is not positive, and it returns the
                // full filtered list in one response.
                string tempSql = " SELECT A.GID,A.INVOICETYPE,"//GID，申请类型
                    + "CASE WHEN A.ISNEEDFEE = 1 THEN 1 ELSE 0 END,"//需开发票
                    + "CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,"
                    + "A.BILLNO,"
                    + "A.INVOICENO,"
                    + "A.CUSTOMERNAME,"
                    + "A.INVOICECUSTNAME,"
                    + "A.AMOUNT,"
                    + "A.CURRENCY,"
                    + "B.SHOWNAME,"
                    + "A.APPLYTIME,"
                    + "C.SHOWNAME,"
                    + "A.OPERATETIME "
                    + " FROM ch_fee_invoice as A "
                    + " LEFT JOIN [user] as B ON A.APPLICANT = B.GID "
                    + " LEFT JOIN [user] as C ON A.OPERATOR = C.GID "
                    + " WHERE 1>0 " + authorityRangeSql + strSearchSql + " ORDER BY BILLNO DESC ";
                tempDT = invoiceDA.GetExcuteSql(tempSql).Tables[0];
            }
            // The table returned by getBillStatusNameTable, not the raw query result, is the one
            // serialized below.
            tempDT = getBillStatusNameTable(tempDT);
            StringBuilder responseJson = new StringBuilder();
            // Keys such as rows, id and data are unquoted, so the output is a JavaScript object
            // literal rather than strict JSON.
            responseJson.Append("{");
            responseJson.Append("rows:[");
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                responseJson.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\",");
                responseJson.Append("data:[");
                // The data array is shifted by one: data[0] is the checkbox and data[k] holds
                // column k. GID appears only as id because the column loop starts at 1.
                responseJson.Append("\"0\",");//单记录未选中状态
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    // The last column is written without a trailing comma, which keeps the array
                    // well formed.
                    if (j == tempDT.Columns.Count - 1)
                    {
                        responseJson.Append("\"" + tempDT.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        responseJson.Append("\"" + tempDT.Rows[i][j].ToString() + "\",");
                    }
                }
                // Rows are comma-separated except the last. An empty table gives {rows:[]}.
                if (i == tempDT.Rows.Count - 1)
                {
                    responseJson.Append("]}");
                }
                else
                {
                    responseJson.Append("]},");
                }
            }
            responseJson.Append("]");
            responseJson.Append("}");
            return responseJson.ToString();
        }
        /// <summary>
        /// Lists every application with ISAPPLY = 1, without search, paging or authority filtering,
        /// in the same id/data grid format.
        /// </summary>
        private string GetInvoiceApplication()
        {
            InvoiceDA invoiceDA = new InvoiceDA();
            DataTable tempDT = null;
            string tempSql = "";
            tempSql = " SELECT GID,BILLNO,BILLSTATUS,INVOICENO,CUSTOMERNAME,INVOICECUSTNAME,APPLYAMOUNT,CURRENCY,APPLICANT,APPLYTIME,OPERATOR,OPERATETIME"
                    + " FROM ch_fee_invoiceapplication WHERE ISAPPLY = 1 ";
            tempDT = invoiceDA.GetExcuteSql(tempSql).Tables[0];
            // Status text comes from the table getBillStatusNameTable returns, so columns are read
            // from that table.
            tempDT = getBillStatusNameTable(tempDT);
            StringBuilder responseJson = new StringBuilder();
            responseJson.Append("{");
            responseJson.Append("rows:[");
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                responseJson.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\",");
                responseJson.Append("data:[");
                // BILLNO therefore lands in data[1] and the last selected column in data[11].
                responseJson.Append("\"0\",");//单记录未选中状态
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    if (j == tempDT.Columns.Count - 1)
                    {
                        responseJson.Append("\"" + tempDT.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        responseJson.Append("\"" + tempDT.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == tempDT.Rows.Count - 1)
                {
                    responseJson.Append("]}");
                }
                else
                {
                    responseJson.Append("]},");
                }
            }
            responseJson.Append("]");
            responseJson.Append("}");
            return responseJson.ToString();
        }
        /// <summary>
        /// Returns shipping details for the comma-separated business numbers in tempBSNO as
        /// {opinfo:[{bsno:"...","vessel":"...",...}]}. The numbers are quoted through
        /// ToSqlStringList before they go into the IN list.
        /// </summary>
        private string GetOpSeaeInfo(string tempBSNO)
        {
            InvoiceDA invoiceDA = new InvoiceDA();
            DataTable tempDT = null;
            // Vessel and voyage are joined with one space into a single column. The CASE tries to
            // give an empty value when ETD is NULL.
            string tempSql = string.Format("SELECT BSNO,VESSEL+' '+VOYNO as VESSELVOYAGE,"
                               + "MBLNO,CASE WHEN ETD IS NULL THEN '' ELSE ETD END,"
                               + "PORTLOAD,PORTDISCHARGE,CUSTNO "
                               + "FROM VW_Settlement WHERE BSNO IN ({0}) ", ToSqlStringList(tempBSNO));
            tempDT = invoiceDA.GetExcuteSql(tempSql).Tables[0];
            StringBuilder responseJson = new StringBuilder();
            responseJson.Append("{");
            responseJson.Append("opinfo:[");
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                // Only the first object is written without a leading comma, so the objects come
                // out comma-separated.
                if (i == 0)
                {
                    responseJson.Append("{bsno:\"" + tempDT.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    responseJson.Append(",{bsno:\"" + tempDT.Rows[i][0].ToString() + "\",");
                }
                // Columns are read by position, so the SELECT order fixes which value fills each
                // key.
                responseJson.Append("\"vessel\":\"" + tempDT.Rows[i][1].ToString() + "\",");
                responseJson.Append("\"mblno\":\"" + tempDT.Rows[i][2].ToString() + "\",");
                string tempETD = "";
                // A blank ETD gives an empty string. Otherwise DateTime.Parse reads the text using
                // the current culture and the date is written as yyyy-MM-dd, and text it cannot
                // parse throws FormatException.
                if (!tempDT.Rows[i][3].ToString().Trim().Equals(""))
                {
                    tempETD = DateTime.Parse(tempDT.Rows[i][3].ToString()).ToString("yyyy-MM-dd");
                }
                responseJson.Append("\"etd\":\"" + tempETD + "\",");
                responseJson.Append("\"pol\":\"" + tempDT.Rows[i][4].ToString() + "\",");
                responseJson.Append("\"pod\":\"" + tempDT.Rows[i][5].ToString() + "\",");
                // bsno is an unquoted key while the other keys are quoted, and the client reads
                // both forms.
                responseJson.Append("\"custno\":\"" + tempDT.Rows[i][6].ToString() + "\"}");
            }
            responseJson.Append("]");
            responseJson.Append("}");
            return responseJson.ToString();
        }
        /// <summary>
        /// Finds the business records that still have fees open for invoicing and returns them in
        /// the grid format. Its criteria end up in three places: tempSearchSql filters
        /// VW_Settlement rows, tempSearchSql2 filters the ch_fee subquery, and tempSearchSql3
        /// carries the authority clause into that subquery.
        /// </summary>
        private string GetSeaeOrderBySearch(string tempSearch)
        {
            ///*********将发票跳转到应收明细的时候，由于session里缓存了一些应收明细的数据，所以这里从发票跳转时
            ///**************动作栏键值FeeSettlementCache这个值没有，所以发票这边数据的删除FeeSettlementCache的值要重写
            ///**************下面获取要删除的应收表的FeeSettlementCache的值的时候就能删除掉这个值了。
            int tempBillType = 0;
            // Once this entry is removed, GetSelectedOrderFee, which reads the same key, marks
            // every fee row "0" until the entry is stored again.
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    Session.Remove(strOrderCacheName);
                }
            }

            // tempSearch is not checked for null here, so a null argument throws
            // NullReferenceException at this call.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempSearchArr = tempSearch.Split(',');
            string tempSearchSql = "";
            string tempSearchSql2 = "";
            string tempSearchSql3 = "";
            for (int i = 0; i < tempSearchArr.Length; ++i)
            {
                string tempFiled = tempSearchArr[i];
                string[] tempFiledArr = tempFiled.Split(':');
                // Each segment needs a colon, or the [1] access throws IndexOutOfRangeException.
                // Empty values add nothing.
                if (!tempFiledArr[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch(tempFiledArr[0].Replace("\"", ""))
                    {
                        case "cus":
                            // Customer here must match exactly, while GetSelectedOrderFee uses a
                            // LIKE contains-match.
                            tempSearchSql2 += string.Format("AND CUSTOMERNAME = '{0}' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "bno":
                            // One term is tried against five reference columns: customer, MBL, HBL
                            // and both customs numbers.
                            tempSearchSql += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')",
                                                          tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "bt":
                            tempSearchSql += string.Format(" AND ETD >= '{0}' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "et":
                            tempSearchSql += string.Format(" AND ETD <= '{0}' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "ves":
                            tempSearchSql += string.Format(" AND VESSEL LIKE '%{0}%' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "voy":
                            tempSearchSql += string.Format(" AND VOYNO LIKE '%{0}%' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "fnm":
                            if (tempFiledArr[1].Replace("\"", "").Trim().Equals(""))break;
                            // A fee-name value that parses as an integer adds no filter. Only
                            // non-numeric text becomes a FEENAME LIKE clause, so "abc" filters
                            // while "2" does not.
                            int iFeeName = -1;
                            try
                            {
                                iFeeName = int.Parse(tempFiledArr[1].Replace("\"", "").Trim());
                            }
                            catch
                            {
                            }
                            if (iFeeName == -1)
                            {
                                tempSearchSql2 += string.Format(" AND FEENAME LIKE '%{0}%' ", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            }
                        break;
                        case "fty":
                            // int.Parse throws FormatException on a non-numeric fee type. Only
                            // positive values filter, and the value goes in as an int without
                            // quotes.
                            int iFeeType = int.Parse(tempFiledArr[1].Replace("\"", "").Trim());
                            if (iFeeType > 0)
                            {
                                tempSearchSql2 += string.Format(" AND FEETYPE = {0}", iFeeType);
                            }
                            break;
                        case "cur":
                            // Currency 1 filters on RMB and 2 on USD. Any other number adds no
                            // currency filter, while a non-number throws.
                            int iCurr = int.Parse(tempFiledArr[1].Replace("\"", "").Trim());
                            if (iCurr == 1)
                            {
                                tempSearchSql2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (iCurr == 2)
                            {
                                tempSearchSql2 += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                        case "bty":
                            // The bill type chooses the OPLBNAME filter below and is also passed
                            // to GetVisibleRangeSql. int.Parse accepts surrounding whitespace but
                            // throws on other text.
                            tempBillType = int.Parse(tempFiledArr[1].Replace("\"", ""));
                            break;
                        case "amount1":
                            tempSearchSql2 += string.Format(" AND AMOUNT >= '{0}'", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "amount2":
                            tempSearchSql2 += string.Format(" AND AMOUNT <= '{0}'", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                        case "accDate":
                            // The accounting date must match exactly.
                            tempSearchSql += string.Format(" AND ACCDATE='{0}'", tempFiledArr[1].Replace("\"", "").Replace("'", "''"));
                            break;
                    }
                }
            }
            //权限条件
            //发票查询
            if (strDoTypeName != null)
            {
                // The authority module depends on strDoTypeName: "app" uses modInvoiceAppSearch
                // and "import" uses modInvoiceImport. Any other value, or null, produces " AND 1<
                // 0 ", which is always false, so the subquery returns no BSNO and the grid is
                // empty.
                if (strDoTypeName == "app")
                {
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                    // With an OperateType of NULL, tempSearchSql3 stays empty and the subquery has
                    // no visibility clause.
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempSearchSql3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPSEARCH,
                            strShowName, strCompanyID, strDeptName, strUserID, tempBillType.ToString());
                    }
                }
                //录入发票
                else if (strDoTypeName == "import")
                {
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempSearchSql3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEIMPORT,
                            strShowName, strCompanyID, strDeptName, strUserID, tempBillType.ToString());
                    }
                }
                else
                {
                    tempSearchSql3 = " AND 1< 0 ";
                }
            }
            else
            {
                tempSearchSql3 = " AND 1< 0 ";
            }
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            string tempSql = "";
            string tempBillTypeSql = "";
            // Bill types 1 to 9 each map to a fixed OPLBNAME value. Type 0, or any number outside
            // 0 to 9, leaves tempBillTypeSql empty and adds no category filter.
            switch (tempBillType)
            {
                case 0:tempBillTypeSql = "";
                    break;
                case 1:tempBillTypeSql = " and OPLBNAME='海运出口' ";
                    break;
                case 2:tempBillTypeSql = " and OPLBNAME='海运进口' ";
                    break;
                case 3:tempBillTypeSql = " and OPLBNAME='空运出口' ";
                    break;
                case 4:tempBillTypeSql = " and OPLBNAME='空运进口' ";
                    break;
                case 5:tempBillTypeSql = " and OPLBNAME='陆运托运' ";
                    break;
                case 6:tempBillTypeSql = " and OPLBNAME='仓储费' ";
                    break;
                case 7:tempBillTypeSql = " and OPLBNAME='仓储入库' ";
                    break;
                case 8:tempBillTypeSql = " and OPLBNAME='仓储出库' ";
                    break;
                case 9:tempBillTypeSql = " and OPLBNAME='陆运派车' ";
                    break;
            }
            // With strBorrowPay equal to "borrowPay", fees of every name count. Otherwise fee
            // names listed in code_fee with feetype '垫付' are excluded from the subquery.
            if (strBorrowPay == "borrowPay")
            {
                // A fee is open when ISINVOICE = 1 and INVOICE differs from AMOUNT, or ISINVOICE =
                // 0 and ORDERINVOICE differs from AMOUNT, with FEESTATUS 0, 8 or 9. ISNULL makes a
                // missing value count as 0. For AMOUNT 100, INVOICE 40 qualifies and INVOICE 100
                // does not, and a zero-amount fee with no invoice does not qualify. DESC applies
                // only to CUSTOMERNAME; OPLB sorts ascending.
                tempSql = " SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE 1 > 0 "
                       + "AND BSNO IN ( "
                       + " SELECT BSNO FROM ch_fee "
                       + "WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) "
                       + "AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) " + tempSearchSql2 + " " + tempSearchSql3 + " ) " + tempSearchSql + " "
                       + tempBillTypeSql+" ORDER BY OPLB,CUSTOMERNAME DESC ";
            }
            else
            {
                tempSql = " SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE 1 > 0 "
                       + "AND BSNO IN ( "
                       + " SELECT BSNO FROM ch_fee "
                       + "WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) "
                       + "AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) and feename not in (select [name] from [code_fee] where feetype='垫付') " + tempSearchSql2 + " " + tempSearchSql3 + " ) " + tempSearchSql + " "
                       + tempBillTypeSql + " ORDER BY OPLB,CUSTOMERNAME DESC ";
            }
            // Column 0 (BSNO) becomes the row id, and OPLBNAME onward fill data after the checkbox
            // slot.
            DataTable tempDT = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];
            StringBuilder responseJson = new StringBuilder();
            responseJson.Append("{");
            responseJson.Append("rows:[");
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                responseJson.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\",");
                responseJson.Append("data:[");
                responseJson.Append("\"0\",");//单记录未选中状态
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    if (j == tempDT.Columns.Count - 1)
                    {
                        // JavaScriptStringEncode escapes quotes, backslashes and control
                        // characters in each data value, so the value cannot end its string
                        // literal early.
                        responseJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        responseJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Rows are comma-separated except the last, so an empty result gives {rows:[]}.
                if (i == tempDT.Rows.Count - 1)
                {
                    responseJson.Append("]}");
                }
                else
                {
                    responseJson.Append("]},");
                }
            }
            responseJson.Append("]");
            responseJson.Append("}");
            return responseJson.ToString();
        }
        /// <summary>
        /// Turns a comma-separated list into quoted SQL literals for an IN clause. Each item is
        /// trimmed, stripped of surrounding single quotes, and has its inner quotes doubled: "A01,
        /// 'B02'" becomes 'A01','B02' and O'X becomes 'O''X'. A null or empty input gives '' and an
        /// empty item between commas gives ''.
        /// </summary>
        private static string ToSqlStringList(string value)
        {
            string[] parts = (value ?? "").Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "'" + parts[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", parts);
        }
        /// <summary>
        /// Returns the open fee rows of the business numbers in tempBSNO. Each row is pre-checked
        /// when its GID appears in the DataTable cached in Session under strOrderCacheName.
        /// </summary>
        private string GetSelectedOrderFee(string tempBSNO)
        {
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable tempDT = null;
            string tempSearchSql = "";
            // These strFeeSearch keys filter ch_fee directly. Here "cus" is a contains-match, and
            // "fty" or "cur" values that are not numbers throw FormatException.
            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {
                    string tempSearch = strFeeSearch;
                    tempSearch = tempSearch.Replace("{", "");
                    tempSearch = tempSearch.Replace("}", "");
                    tempSearch = tempSearch.Replace("[", "");
                    tempSearch = tempSearch.Replace("]", "");
                    string[] tempSearchArr = tempSearch.Split(',');
                    for (int i = 0; i < tempSearchArr.Length; i++)
                    {
                        string tempSqlWhere = tempSearchArr[i];
                        string[] tempSqlWhereArr = tempSqlWhere.Split(':');
                        if (!tempSqlWhereArr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempSqlWhereArr[0].Replace("\"", ""))
                            {
                                case "cus":
                                    tempSearchSql += string.Format(" AND CUSTOMERNAME LIKE '%{0}%' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "fnm":
                                    if (tempSqlWhereArr[1].Replace("\"", "").Trim().Equals("")) break;
                                    int iFeeName = -1;
                                    try
                                    {
                                        iFeeName = int.Parse(tempSqlWhereArr[1].Replace("\"", "").Trim());
                                    }
                                    catch
                                    {
                                    }
                                    // As in GetSeaeOrderBySearch, only a fee name that is not an
                                    // integer adds a LIKE clause.
                                    if (iFeeName == -1)
                                    {
                                        tempSearchSql += string.Format(" AND FEENAME LIKE '%{0}%' ", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    }
                                    break;
                                case "fty":
                                    int iFeeType = int.Parse(tempSqlWhereArr[1].Replace("\"", "").Trim());
                                    if (iFeeType > 0)
                                    {
                                        tempSearchSql += string.Format(" AND FEETYPE = {0}",iFeeType);
                                    }
                                    break;
                                case "cur":
                                    int iCurr = int.Parse(tempSqlWhereArr[1].Replace("\"", "").Trim());
                                    if (iCurr == 1)
                                    {
                                        tempSearchSql += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    }
                                    else if (iCurr == 2)
                                    {
                                        tempSearchSql += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    }
                                    break;
                                case "amount1":
                                    tempSearchSql += string.Format(" AND AMOUNT >= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "amount2":
                                    tempSearchSql += string.Format(" AND AMOUNT <= '{0}'", tempSqlWhereArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                            }
                        }
                    }
                }
            }
            ///***开票：借垫付应收款开票控制。
            string tempSql = "";
            // The borrowPay switch works as in GetSeaeOrderBySearch, so both grids include or
            // exclude the '垫付' fee names together.
            if (strBorrowPay == "borrowPay")
            {
                // The remaining amount appears twice, as two identical columns after AMOUNT. When
                // ISINVOICE = 1 and INVOICE differs from AMOUNT, it subtracts the larger of
                // ORDERINVOICE and INVOICE. When ISINVOICE = 0, it subtracts ORDERINVOICE. For
                // AMOUNT 100, INVOICE 30 and ORDERINVOICE 50 the result is 50; with INVOICE 60 and
                // ORDERINVOICE 20 it is 40.
                tempSql = string.Format(" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,"
           + " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END "
           + " ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END, "
           + " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END "
           + " ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END, REMARK "
           + " FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT))"
           + " AND BSNO IN ({0}) AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) " + tempSearchSql + " ORDER BY CUSTOMERNAME DESC", ToSqlStringList(tempBSNO));
            }
            else
            {
                tempSql = string.Format(" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,"
           + " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END "
           + " ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END, "
           + " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END "
           + " ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END, REMARK "
           + " FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT))"
           + " AND BSNO IN ({0}) AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) and feename not in (select [name] from [code_fee] where feetype='垫付') " + tempSearchSql + " ORDER BY CUSTOMERNAME DESC", ToSqlStringList(tempBSNO));
            }

            tempDT = feeSettlementDA.GetExcuteSql(tempSql).Tables[0];
            // Status names come from getStatusNameTable, and its returned table is the one
            // serialized.
            tempDT = getStatusNameTable(tempDT);
            DataTable selectedTempDT = null;
            // Without a cache name or a cached table, every row starts unchecked.
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    // The cached object is cast to DataTable and must have a GID column, or the
                    // Rows[ii]["GID"] lookup throws ArgumentException.
                    selectedTempDT = (DataTable)Session[strOrderCacheName];
                }
            }
            StringBuilder responseJson = new StringBuilder();
            responseJson.Append("{");
            responseJson.Append("rows:[");
            for (int i = 0; i < tempDT.Rows.Count; i++)
            {
                responseJson.Append("{id:\"" + tempDT.Rows[i][0].ToString() + "\",");
                responseJson.Append("data:[");
                if (selectedTempDT != null)
                {
                    // The cached GID is trimmed and compared case-sensitively with the row id. The
                    // first match writes "1", and rows with no match write "0". Each fee row scans
                    // the whole cache, so the cost grows with fee rows times cached rows.
                    int bFF = 0;
                    for (int ii = 0; ii < selectedTempDT.Rows.Count; ii++)
                    {
                            if (selectedTempDT.Rows[ii]["GID"].ToString().Trim().Equals(tempDT.Rows[i][0].ToString()))
                            {
                                responseJson.Append("\"1\",");
                                bFF=bFF+1;
                                break;
                            }
                    }
                    if (bFF==0)
                        responseJson.Append("\"0\",");
                    bFF=0;
                }
                else
                {
                    responseJson.Append("\"0\",");
                }
                // The fee columns start at 1 because GID is already the id, and each value is
                // JavaScript-string-encoded.
                for (int j = 1; j < tempDT.Columns.Count; j++)
                {
                    if (j == tempDT.Columns.Count - 1)
                    {
                        responseJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        responseJson.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDT.Rows[i][j].ToString()) + "\",");
                    }
                }
                // The last row has no trailing comma, so an empty fee list gives {rows:[]}.
                if (i == tempDT.Rows.Count - 1)
                {
                    responseJson.Append("]}");
                }
                else
                {
                    responseJson.Append("]},");
                }
            }
            responseJson.Append("]");
            responseJson.Append("}");
            return responseJson.ToString();
        }
    }
}
