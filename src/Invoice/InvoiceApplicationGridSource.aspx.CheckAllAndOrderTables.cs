/*
 * Answers the invoice-application grid's select-all, clear-all and refresh requests by turning a
 * JSON-like search bar into SQL filters over ch_fee and VW_Settlement. Each query method parses
 * the bar into three AND-fragments: fee-level conditions placed inside the ch_fee subquery, a
 * visibility fragment from UserAuthorityManage chosen by strDoTypeName, and shipment-level
 * conditions applied to the view. CheckAllOrder stores the matching shipment and fee tables in
 * Session and returns totals from GetSumFeeJson. RefreshOrder then renders the cached shipments as
 * checked grid rows, or re-queries them and renders them unchecked. The Create*Table methods give
 * empty tables whose column names match these queries.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.Data.OleDb;

using System.Collections.Generic;
using CalbeRo.Authority;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        string stroplb = "";
        string strbstype = "";

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal: O'Neil becomes
        /// O''Neil. A null value is returned unchanged. The % and _ characters are not touched, so
        /// inside a LIKE pattern they still act as wildcards.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Escapes backslashes and double quotes so the value stays inside a quoted grid string.
        /// </summary>
        private static string EscapeJsonValue(string value)
        {
            // Backslashes are doubled before quotes are escaped. Done the other way round, the
            // backslash added in front of a quote would itself be doubled, so a"b would become
            // a\\"b instead of a\"b. A null value throws NullReferenceException, unlike
            // EscapeSqlValue.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// 全选操作【查询所有单证费用信息】
        /// </summary>
        /// <param name="tempSearch">搜索条</param>
        /// <param name="tempBSNOCacheName">需要缓存的单证数据集名称</param>
        /// <param name="tempOrderCacheName">需要缓存的费用数据集名称</param>
        /// <param name="tempCheckType">[check：全选;notcheck：反选]</param>
        /// <returns>获得选定单证的应收应付费用状态json</returns>
        private string CheckAllOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {
            //全选
            string resJSON = "";

            // Only the exact, case-sensitive string "check" selects all. Any other value, null
            // included, takes the clear-all branch, which runs no query.
            if (tempCheckType == "check")
            {
                // The search bar arrives as a JSON-like object. Braces and brackets are stripped,
                // and the text is split on commas and then on colons. So {"cus":"A","fty":"2"}
                // becomes the pairs "cus":"A" and "fty":"2". A value that contains a comma or a
                // colon is cut at that character. A pair with no colon makes tmp[1] throw.
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                // An empty or blank search bar still yields one element. It has no colon, so
                // tmp[1] in the loop below throws IndexOutOfRangeException, which means the bar
                // needs at least one key:value pair.
                string[] tempSearchArr = tempSearch.Split(',');
                // Each fragment is a run of clauses that each begin with " AND ", so it can be
                // pasted after an existing WHERE condition. Left empty, it adds nothing to the
                // query.
                string tempWhereSQL = "";
                string tempWhereSQL2 = "";
                string tempWhereSQL3 = "";
                // A null or unknown strDoTypeName adds " AND 1< 0 ", which is never true, so the query
                // returns no shipments at all. "app" and "import" each read visibility rights for
                // their own module.
                if (strDoTypeName != null)
                {
                    // The comparison is exact and case-sensitive, so "App" falls through to the
                    // never-true branch.
                    if (strDoTypeName == "app")
                    {
                        //权限
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                        // When OperateType is AuthorityType.NULL, the fragment stays empty and the
                        // subquery gets no visibility condition at all. This differs from an
                        // unknown strDoTypeName, which empties the result.
                        if (userAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            // The returned text is placed verbatim into the ch_fee subquery as
                            // {1}, right after the fee-level conditions. It is evaluated against
                            // ch_fee rows and has to read as further AND clauses.
                            tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    else if (strDoTypeName == "import")
                    {
                        //权限
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                        if (userAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEIMPORT, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    else
                    {
                        tempWhereSQL3 = " AND 1< 0 ";
                    }
                }
                else
                {
                    tempWhereSQL3 = " AND 1< 0 ";
                }

                // Pairs are handled once each, in order. A key given twice appends its condition
                // twice, so "cus":"A" and "cus":"B" together require CUSTOMERNAME = 'A' AND
                // CUSTOMERNAME = 'B', and nothing matches.
                for (int i = 0; i < tempSearchArr.Length; i++)
                {
                    // Keys have their quotes removed but are not trimmed. A pair written with a
                    // space after the comma gives the key " cus", which matches no case and is
                    // ignored, just like any unknown key.
                    string[] tmp = tempSearchArr[i].Split(':');
                    // Keys with blank values are skipped, so a blank field never adds a filter.
                    if (!tmp[1].Replace("\"", "").Trim().Equals(""))
                    {
                        // Conditions added to tempWhereSQL go into the ch_fee subquery as
                        // fee-level filters. Conditions added to tempWhereSQL2 go after it,
                        // against VW_Settlement, as shipment-level filters.
                        switch (tmp[0].Replace("\"", ""))
                        {
                            // This is an exact match on the fee's CUSTOMERNAME, not the
                            // shipment's. A shipment qualifies when any one of its outstanding
                            // fees belongs to that customer, and the fee table further down keeps
                            // only that customer's fees.
                            case "cus":
                                tempWhereSQL += string.Format(" AND CUSTOMERNAME = '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "bno":
                                // One value is tried against five reference columns of the view,
                                // and a match in any of them keeps the shipment. With "123", a
                                // shipment whose CUSTNO is "A1234" is kept even if its MBLNO does
                                // not contain it.
                                tempWhereSQL2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "bt":
                                // bt and et are inclusive bounds compared with ETD as quoted text.
                                // How the text is read depends on ETD's column type.
                                tempWhereSQL2 += string.Format(" AND ETD >= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "et":
                                tempWhereSQL2 += string.Format(" AND ETD <= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "ves":
                                // ves and voy are substring matches on the view, so a short
                                // fragment keeps every vessel or voyage number that contains it.
                                tempWhereSQL2 += string.Format(" AND VESSEL LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "voy":
                                tempWhereSQL2 += string.Format(" AND VOYNO LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "fnm":
                                // A value that parses as an integer is taken as a fee-type id and
                                // adds no FEENAME filter. "12" adds nothing, while "Ocean" adds
                                // FEENAME LIKE '%Ocean%'. "-1" also parses, but it equals the
                                // sentinel, so it is still used as a name.
                                if (tmp[1].Replace("\"", "").Trim().Equals(""))
                                    break;
                                int tempIsFeeTypeNumber = -1;
                                try { tempIsFeeTypeNumber = Int32.Parse(tmp[1].Replace("\"", "").Trim()); }
                                catch { }
                                if (tempIsFeeTypeNumber == -1)
                                {
                                    tempWhereSQL += string.Format(" AND FEENAME LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                }
                                break;
                            case "fty":
                                // Int32.Parse throws on a non-numeric value. A value of 0 or below
                                // means all fee types and adds no condition.
                                int tempfty = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                                if (tempfty > 0)
                                {
                                    // The parsed integer is written unquoted, so only an integer's
                                    // digits reach the SQL here. A "fty" of "3" adds AND FEETYPE =
                                    // 3.
                                    tempWhereSQL += string.Format(" AND FEETYPE = {0}", tempfty);
                                }
                                break;
                            case "cur":
                                // 1 filters to RMB and 2 filters to USD. Any other number adds no
                                // currency condition. Int32.Parse throws on non-numeric input.
                                int tempCurrency = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                                if (tempCurrency == 1)
                                {
                                    tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (tempCurrency == 2)
                                {
                                    tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "amount1":
                                // The amount bounds are written as quoted literals and compared
                                // with AMOUNT inside the fee subquery.
                                tempWhereSQL += string.Format(" AND AMOUNT >= '{0}'", EscapeSqlValue(tmp[1].Replace("\"","")));
                                break;
                            case "amount2":
                                tempWhereSQL += string.Format(" AND AMOUNT <= '{0}'", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                        }

                    }
                }
                FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
                // A shipment is listed only if at least one of its fees is still outstanding and
                // passes the fee-level and visibility filters. A fee is outstanding when ISINVOICE
                // = 1 and INVOICE (null counts as 0) differs from AMOUNT, or when ISINVOICE = 0
                // and ORDERINVOICE differs from AMOUNT. Only FEESTATUS 0, 8 and 9 count. The
                // shipment-level filters in {2} are then applied to the view.
                string tempBSNOSQL = string.Format(" SELECT BSNO,OPLBNAME, CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE 1 > 0 AND BSNO IN (" +
                                                    "   SELECT BSNO FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) " +
                                                    " AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) {0} {1} ) {2} ORDER BY OPLB,CUSTOMERNAME DESC ", tempWhereSQL, tempWhereSQL3, tempWhereSQL2);

                // Only the first table of the returned set is used.
                DataTable setBSNOSistemDataTable = feeSettlementDA.GetExcuteSql(tempBSNOSQL).Tables[0];

                StringBuilder tempSB = new StringBuilder();

                for (int i = 0; i < setBSNOSistemDataTable.Rows.Count; i++)
                {
                    if (i == setBSNOSistemDataTable.Rows.Count - 1)
                    {
                        tempSB.Append(setBSNOSistemDataTable.Rows[i]["BSNO"].ToString());
                    }
                    else
                    {
                        tempSB.Append(setBSNOSistemDataTable.Rows[i]["BSNO"].ToString() +",");
                    }

                }

                //将单证信息集添加到session缓存
                if (Session[strBsnoCacheName] != null)
                {
                    // Both branches store the same table. It is written under the strBsnoCacheName
                    // field, not the tempBSNOCacheName parameter. RefreshOrder reads its cache by
                    // the name it is passed, so "check" finds these rows only when that name
                    // equals this field's value.
                    Session[strBsnoCacheName] = setBSNOSistemDataTable;
                }
                else
                {
                    Session[strBsnoCacheName] = setBSNOSistemDataTable;
                }

                // The fee set is filtered only by the fee-level conditions in tempWhereSQL.
                // Neither the visibility clause nor the shipment-level filters take part here.
                string tempOrderSQL = string.Format(" SELECT BSNO,GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT," +
                                                     " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                                     " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                                     " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                                     " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS CTL, " +
                                                     " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                                     " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                                     " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                                     " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS UCTL, REMARK " +
                                                     " FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT))" +
                                                     " AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) " + tempWhereSQL + " ORDER BY CUSTOMERNAME DESC");

                // The fee rows carry BSNO and GID. Because only fee-level filters apply, this
                // table can hold outstanding fees of shipments that the visibility or
                // shipment-level filters left out of the shipment table.
                DataTable setOrderSistemDataTable = feeSettlementDA.GetExcuteSql(tempOrderSQL).Tables[0];

                //将费用信息集添加到session缓存
                if (Session[strOrderCacheName] != null)
                {
                    // Both branches store the fee table under the strOrderCacheName field,
                    // replacing any earlier table.
                    Session[strOrderCacheName] = setOrderSistemDataTable;
                }
                else
                {
                    Session[strOrderCacheName] = setOrderSistemDataTable;
                }

                // The totals are built from the cached fee table, so they cover every fee the
                // select-all found.
                resJSON = GetSumFeeJson(setOrderSistemDataTable, 1, 1, true);
            }
            else //反选
            {
                // In the clear-all case the fee table stays null, so the totals are computed with
                // no fees selected.
                DataTable setOrderSistemDataTable = null;
                //如果之前存在session就清空当前结果费用集与单证集
                if (Session[strOrderCacheName] != null)
                {
                    // The cached tables are removed outright. A later RefreshOrder "check" then
                    // finds no shipment cache and renders {rows:[]}.
                    Session.Remove(strOrderCacheName);
                }

                if (Session[strBsnoCacheName] != null)
                {
                    Session.Remove(strBsnoCacheName);
                }

                // This is the same call as in select-all, except that the table is null and the
                // second argument is 2 instead of 1.
                resJSON = GetSumFeeJson(setOrderSistemDataTable, 1, 2, true);
            }

            return resJSON;
        }

        /// <summary>
        /// 创建总计集表
        /// </summary>
        /// <returns></returns>
        private DataTable CreateTotalTable()
        {
            // All columns are untyped and so hold strings. The six columns carry receivable,
            // payable and net totals in RMB and USD.
            DataTable CreateTotalTable = new DataTable();
            DataColumn tempColumn;

            tempColumn = new DataColumn("RECVRMB");
            CreateTotalTable.Columns.Add(tempColumn);
            tempColumn = new DataColumn("RECVUSD");
            CreateTotalTable.Columns.Add(tempColumn);
            tempColumn = new DataColumn("PAYRMB");
            CreateTotalTable.Columns.Add(tempColumn);
            tempColumn = new DataColumn("PAYUSD");
            CreateTotalTable.Columns.Add(tempColumn);
            tempColumn = new DataColumn("TOTALRMB");
            CreateTotalTable.Columns.Add(tempColumn);
            tempColumn = new DataColumn("TOTALUSD");
            CreateTotalTable.Columns.Add(tempColumn);
            return CreateTotalTable;
        }

        /// <summary>
        /// 创建单证集表
        /// </summary>
        /// <returns></returns>
        private DataTable CreateBsnoTable()
        {
            // Column names match those read from VW_Settlement, so rows can be copied by name.
            DataTable tempBsnoDataTable = new DataTable();
            DataColumn tempBsnoColumn;

            tempBsnoColumn = new DataColumn("BSNO");
            tempBsnoDataTable.Columns.Add(tempBsnoColumn);
            tempBsnoColumn = new DataColumn("CUSTOMERNAME");
            tempBsnoDataTable.Columns.Add(tempBsnoColumn);
            tempBsnoColumn = new DataColumn("CUSTNO");
            tempBsnoDataTable.Columns.Add(tempBsnoColumn);
            tempBsnoColumn = new DataColumn("MBLNO");
            tempBsnoDataTable.Columns.Add(tempBsnoColumn);
            tempBsnoColumn = new DataColumn("HBLNO");
            tempBsnoDataTable.Columns.Add(tempBsnoColumn);

            // The table has no OPLBNAME, CUSTOMNO or CUSTOMNO2 column, so those values from a
            // VW_Settlement row have no place in it.
            return tempBsnoDataTable;
        }

        /// <summary>
        /// 创建申报费用集表
        /// </summary>
        /// <returns></returns>
        private DataTable CreateFeeTable()
        {
            // Column names match the fee query's select list. REMARK is left out.
            DataTable tempFeeDataTable = new DataTable();
            DataColumn feeColumn;

            feeColumn = new DataColumn("GID");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("BSNO");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("FEETYPE");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("CUSTOMERNAME");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("FEENAME");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("CURRENCY");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("AMOUNT");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("CTL");
            tempFeeDataTable.Columns.Add(feeColumn);
            feeColumn = new DataColumn("UCTL");
            tempFeeDataTable.Columns.Add(feeColumn);

            return tempFeeDataTable;
        }

        /// <summary>
        /// 获得单证（主表接口）
        /// </summary>
        /// <param name="tempSearch">搜索条</param>
        /// <returns></returns>
        private DataTable GetOrderTable(string tempSearch, string tempBSNO)
        {
            // The search bar is parsed as in CheckAllOrder, except that amount1 and amount2 are
            // not recognised here. An amount range in the bar filters nothing in this query.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempSearchArr = tempSearch.Split(',');
            string tempWhereSQL = "";
            string tempWhereSQL2 = "";
            string tempWhereSQL3 = "";
            // Visibility is chosen the same way: "app" and "import" read their own modules'
            // rights, and anything else, null included, adds the never-true condition.
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "app")
                {
                    //权限
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                else if (strDoTypeName == "import")
                {
                    //权限
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEIMPORT, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                else
                {
                    tempWhereSQL3 = " AND 1< 0 ";
                }
            }
            else
            {
                tempWhereSQL3 = " AND 1< 0 ";
            }

            for (int i = 0; i < tempSearchArr.Length; i++)
            {
                // The same input rules hold as in CheckAllOrder: a pair without a colon throws,
                // and fty or cur with non-numeric text throw FormatException from Int32.Parse.
                string[] tmp = tempSearchArr[i].Split(':');
                if (!tmp[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tmp[0].Replace("\"", ""))
                    {
                        case "cus":
                            tempWhereSQL += string.Format(" AND CUSTOMERNAME = '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "bno":
                            tempWhereSQL2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "bt":
                            tempWhereSQL2 += string.Format(" AND ETD >= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "et":
                            tempWhereSQL2 += string.Format(" AND ETD <= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "ves":
                            tempWhereSQL2 += string.Format(" AND VESSEL LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "voy":
                            tempWhereSQL2 += string.Format(" AND VOYNO LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "fnm":
                            if (tmp[1].Replace("\"", "").Trim().Equals(""))
                                break;
                            int tempIsFeeTypeNumber = -1;
                            try { tempIsFeeTypeNumber = Int32.Parse(tmp[1].Replace("\"", "").Trim()); }
                            catch { }
                            if (tempIsFeeTypeNumber == -1)
                            {
                                tempWhereSQL += string.Format(" AND FEENAME LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            }
                            break;
                        case "fty":
                            int tempfty = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                            if (tempfty > 0)
                            {
                                tempWhereSQL += string.Format(" AND FEETYPE = {0}", tempfty);
                            }
                            break;
                        case "cur":
                            int tempCurrency = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                            if (tempCurrency == 1)
                            {
                                tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempCurrency == 2)
                            {
                                tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                    }

                }
            }

            // The shipment condition is added only when the strBSNO field is set, but its value
            // comes from the tempBSNO parameter. It is a shipment-level filter on the view.
            if (strBSNO != null)
            {
                // With tempBSNO "B1" this adds AND BSNO = 'B1' against the view. The list narrows
                // to that one shipment, and only while it still has an outstanding fee matching
                // the other filters.
                tempWhereSQL2 += string.Format(" AND BSNO = '{0}' ", EscapeSqlValue(tempBSNO));
            }

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            // This is the same shipment query as select-all, without OPLBNAME in the select list
            // and ordered by CUSTOMERNAME alone, so its cells shift by one position compared with
            // the select-all table.
            string tempOrderSQL = string.Format(" SELECT BSNO,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE 1 > 0 AND BSNO IN (" +
                                                 "   SELECT BSNO FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) " +
                                                 " AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9)  {0} {1}  ) {2} ORDER BY CUSTOMERNAME DESC ", tempWhereSQL, tempWhereSQL3, tempWhereSQL2);

            // Only the first returned table is read. Tables[0] relies on the call returning at
            // least one table.
            DataTable feeSystemDataTable = feeSettlementDA.GetExcuteSql(tempOrderSQL).Tables[0];
            return feeSystemDataTable;

        }

        /// <summary>
        /// 单证对应所有费用
        /// </summary>
        /// <returns></returns>
        private DataTable GetFeeByOrderBsnoTable(string tempSearch, string tempBSNO)
        {
            // The three fragments are built as in GetOrderTable, but here "bno" checks three
            // reference columns instead of five, and amount1 and amount2 are not recognised.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] tempSearchArr = tempSearch.Split(',');
            string tempWhereSQL = "";
            string tempWhereSQL2 = "";
            string tempWhereSQL3 = "";
            if (strDoTypeName != null)
            {
                if (strDoTypeName == "app")
                {
                    //权限
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                else if (strDoTypeName == "import")
                {
                    //权限
                    UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                    if (userAuthorityManage.OperateType != AuthorityType.NULL)
                    {
                        tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEIMPORT, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }
                else
                {
                    tempWhereSQL3 = " AND 1< 0 ";
                }
            }
            else
            {
                tempWhereSQL3 = " AND 1< 0 ";
            }

            for (int i = 0; i < tempSearchArr.Length; i++)
            {
                string[] tmp = tempSearchArr[i].Split(':');
                if (!tmp[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (tmp[0].Replace("\"", ""))
                    {
                        case "cus":
                            tempWhereSQL += string.Format(" AND CUSTOMERNAME = '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "bno":
                            // This reference-number match covers CUSTNO, MBLNO and HBLNO only.
                            tempWhereSQL2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "bt":
                            tempWhereSQL2 += string.Format(" AND ETD >= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "et":
                            tempWhereSQL2 += string.Format(" AND ETD <= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "ves":
                            tempWhereSQL2 += string.Format(" AND VESSEL LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "voy":
                            tempWhereSQL2 += string.Format(" AND VOYNO LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            break;
                        case "fnm":
                            if (tmp[1].Replace("\"", "").Trim().Equals(""))
                                break;
                            int tempIsFeeTypeNumber = -1;
                            try { tempIsFeeTypeNumber = Int32.Parse(tmp[1].Replace("\"", "").Trim()); }
                            catch { }
                            if (tempIsFeeTypeNumber == -1)
                            {
                                tempWhereSQL += string.Format(" AND FEENAME LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                            }
                            break;
                        case "fty":
                            int tempfty = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                            if (tempfty > 0)
                            {
                                tempWhereSQL += string.Format(" AND FEETYPE = {0}", tempfty);
                            }
                            break;
                        case "cur":
                            int tempCurrency = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                            if (tempCurrency == 1)
                            {
                                tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempCurrency == 2)
                            {
                                tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                    }

                }
            }

            // Here the BSNO condition is appended to the fee-level conditions that go into the fee
            // query.
            if (strBSNO != null)
            {
                tempWhereSQL += string.Format(" AND BSNO = '{0}' ", EscapeSqlValue(tempBSNO));
            }

            // CTL and UCTL use one and the same expression. With ISINVOICE 1, AMOUNT 100 and
            // INVOICE 40, an ORDERINVOICE of 60 (at least 40) gives 100 − 60 = 40, and an
            // ORDERINVOICE of 30 gives 100 − 40 = 60. With ISINVOICE 0 and ORDERINVOICE 25 it
            // gives 100 − 25 = 75. A NULL INVOICE or ORDERINVOICE counts as 0. The inner ELSE for
            // INVOICE equal to AMOUNT cannot be reached here, because the WHERE clause excludes
            // those rows.
            string tempFeeSQL = string.Format(" SELECT BSNO,GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT," +
                                               " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                               " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                               " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                               " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS CTL, " +
                                               " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                               " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                               " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                               " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS UCTL, REMARK " +
                                               " FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT))" +
                                               " AND BSNO IN ('{0}') AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) " + tempWhereSQL + " ORDER BY CUSTOMERNAME DESC", EscapeSqlValue(tempBSNO));

            // The query above always carries BSNO IN ('...') with the escaped tempBSNO as one
            // quoted value, so "B1,B2" is looked up as a single BSNO, not two.
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable feeSystemDataTable = feeSettlementDA.GetExcuteSql(tempFeeSQL).Tables[0];
            return feeSystemDataTable;
        }

        /// <summary>
        /// 获取单条费用对应的合计信息（主要用于单选某一费用获取对应的总计）
        /// </summary>
        /// <param name="tempFeeGID"></param>
        /// <returns></returns>
        private DataTable GetSimpleFeeByGID(string tempFeeGID)
        {
            DataTable tempResultDataTable = null;
            // Unlike the list queries, this one has no outstanding or FEESTATUS condition, so any
            // fee with that GID is returned. A fully invoiced fee with ISINVOICE 1 and INVOICE
            // equal to AMOUNT 100 gets CTL 100 − 100 = 0. An unknown GID gives no rows.
            string tempFeeSQL = string.Format(" SELECT BSNO,GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT," +
                                    " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                    " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                    " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                    " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS CTL, " +
                                    " CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN " +
                                    " CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) " +
                                    " ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END " +
                                    " ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END AS UCTL, REMARK " +
                                    " FROM ch_fee WHERE GID = '{0}' ", EscapeSqlValue(tempFeeGID));

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            tempResultDataTable = feeSettlementDA.GetExcuteSql(tempFeeSQL).Tables[0];
            return tempResultDataTable;
        }


        /// <summary>
        /// 刷新单证
        /// </summary>
        /// <param name="tempSearch"></param>
        /// <param name="tempBSNOCacheName"></param>
        /// <param name="tempOrderCacheName"></param>
        /// <returns></returns>
        private string RefreshOrder(string tempSearch, string tempBSNOCacheName, string tempOrderCacheName, string tempTotalCacheName, string tempCheckType)
        {
            // With no cached selection, an empty table is used, so "check" returns {rows:[]}.
            DataTable beforeBsnoDataTable = new DataTable();
            if (Session[tempBSNOCacheName] != null)
            {
                beforeBsnoDataTable = (DataTable)Session[tempBSNOCacheName];
            }

            // "check" rebuilds the grid from the shipments cached by select-all and marks every
            // row checked. Nothing is queried.
            if (tempCheckType == "check")
            {
                // The text is not strict JSON, because rows, id and data are bare keys. A cached
                // table with columns BSNO and CUSTNO and the single row B1, C9 gives
                // {rows:[{id:"B1",data:["1","C9"]}]}.
                StringBuilder resStrBulder = new StringBuilder();
                resStrBulder.Append("{");
                resStrBulder.Append("rows:[");

                for (int i = 0; i < beforeBsnoDataTable.Rows.Count; i++)
                {
                    // Column 0 is taken as the id. For the table CheckAllOrder caches this is
                    // BSNO, the first column of its select list.
                    resStrBulder.Append("{id:\"" + EscapeJsonValue(beforeBsnoDataTable.Rows[i][0].ToString()) + "\",");
                    resStrBulder.Append("data:[");
                    // The leading "1" is each row's first grid cell, written as checked. The
                    // refresh branch writes "0" in the same place.
                    resStrBulder.Append("\"1\",");
                    // The loop starts at column 1 because column 0 was already written as the id.
                    for (int j = 1; j < beforeBsnoDataTable.Columns.Count; j++)
                    {
                        // Commas separate the cells, and the last cell has none.
                        if (j == (beforeBsnoDataTable.Columns.Count - 1))
                        {
                            resStrBulder.Append("\"" + EscapeJsonValue(beforeBsnoDataTable.Rows[i][j].ToString()) + "\"");
                        }
                        else
                        {
                            resStrBulder.Append("\"" + EscapeJsonValue(beforeBsnoDataTable.Rows[i][j].ToString()) + "\",");
                        }
                    }
                    // The comma goes between rows only, so the last row gets no trailing comma.
                    if (i == beforeBsnoDataTable.Rows.Count - 1)
                    {
                        resStrBulder.Append("]}");
                    }
                    else
                    {
                        resStrBulder.Append("]},");
                    }

                }
                resStrBulder.Append("]");
                resStrBulder.Append("}");
                return resStrBulder.ToString();
            }
            else
            {
                // Any other check type queries the shipments again with the current search bar and
                // returns them unchecked. The session cache is not changed.
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                // Parsing and visibility follow CheckAllOrder, amount1 and amount2 included. The
                // refreshed grid therefore lists the shipments select-all would find under the
                // same bar, with the same cell order, but ordered by CUSTOMERNAME only.
                string[] tempSearchArr = tempSearch.Split(',');
                string tempWhereSQL = "";
                string tempWhereSQL2 = "";
                string tempWhereSQL3 = "";
                if (strDoTypeName != null)
                {
                    if (strDoTypeName == "app")
                    {
                        //权限
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
                        if (userAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPSEARCH, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    else if (strDoTypeName == "import")
                    {
                        //权限
                        UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
                        if (userAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            tempWhereSQL3 = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEIMPORT, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    else
                    {
                        tempWhereSQL3 = " AND 1< 0 ";
                    }
                }
                else
                {
                    tempWhereSQL3 = " AND 1< 0 ";
                }

                for (int i = 0; i < tempSearchArr.Length; i++)
                {
                    string[] tmp = tempSearchArr[i].Split(':');
                    if (!tmp[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (tmp[0].Replace("\"", ""))
                        {
                            case "cus":
                                tempWhereSQL += string.Format(" AND CUSTOMERNAME = '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "bno":
                                tempWhereSQL2 += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "bt":
                                tempWhereSQL2 += string.Format(" AND ETD >= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "et":
                                tempWhereSQL2 += string.Format(" AND ETD <= '{0}' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "ves":
                                tempWhereSQL2 += string.Format(" AND VESSEL LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "voy":
                                tempWhereSQL2 += string.Format(" AND VOYNO LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "fnm":
                                if (tmp[1].Replace("\"", "").Trim().Equals(""))
                                    break;
                                int tempIsFeeTypeNumber = -1;
                                try { tempIsFeeTypeNumber = Int32.Parse(tmp[1].Replace("\"", "").Trim()); }
                                catch { }
                                if (tempIsFeeTypeNumber == -1)
                                {
                                    tempWhereSQL += string.Format(" AND FEENAME LIKE '%{0}%' ", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                }
                                break;
                            case "fty":
                                int tempfty = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                                if (tempfty > 0)
                                {
                                    tempWhereSQL += string.Format(" AND FEETYPE = {0}", tempfty);
                                }
                                break;
                            case "cur":
                                int tempCurrency = Int32.Parse(tmp[1].Replace("\"", "").Trim());
                                if (tempCurrency == 1)
                                {
                                    tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (tempCurrency == 2)
                                {
                                    tempWhereSQL += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;
                            case "amount1":
                                tempWhereSQL += string.Format(" AND AMOUNT >= '{0}'", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                            case "amount2":
                                tempWhereSQL += string.Format(" AND AMOUNT <= '{0}'", EscapeSqlValue(tmp[1].Replace("\"", "")));
                                break;
                        }

                    }
                }
                FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
                // The column order sets the grid cell order: OPLBNAME, CUSTOMERNAME, CUSTNO,
                // MBLNO, HBLNO, CUSTOMNO, CUSTOMNO2 after the id.
                string tempOrderSQL = string.Format(" SELECT BSNO,OPLBNAME,CUSTOMERNAME,CUSTNO,MBLNO,HBLNO,CUSTOMNO,CUSTOMNO2 FROM VW_Settlement WHERE 1 > 0 AND BSNO IN (" +
                                                     "   SELECT BSNO FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) " +
                                                     " AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) {0} {1} ) {2} ORDER BY CUSTOMERNAME DESC ", tempWhereSQL, tempWhereSQL3, tempWhereSQL2);

                // Only the first table is read. Its column order follows the select list above,
                // and that order becomes the cell order after the id.
                DataTable feeSystemDataTable = feeSettlementDA.GetExcuteSql(tempOrderSQL).Tables[0];

                StringBuilder resStrBulder = new StringBuilder();
                resStrBulder.Append("{");
                resStrBulder.Append("rows:[");

                // Each row is rendered as in the "check" branch, with BSNO as the id. With no rows
                // the result is {rows:[]}.
                for (int i = 0; i < feeSystemDataTable.Rows.Count; i++)
                {
                    resStrBulder.Append("{id:\"" + EscapeJsonValue(feeSystemDataTable.Rows[i][0].ToString()) + "\",");
                    resStrBulder.Append("data:[");
                    // Rows from a fresh query start unchecked.
                    resStrBulder.Append("\"0\",");
                    for (int j = 1; j < feeSystemDataTable.Columns.Count; j++)
                    {
                        if (j == (feeSystemDataTable.Columns.Count - 1))
                        {
                            resStrBulder.Append("\"" + EscapeJsonValue(feeSystemDataTable.Rows[i][j].ToString()) + "\"");
                        }
                        else
                        {
                            resStrBulder.Append("\"" + EscapeJsonValue(feeSystemDataTable.Rows[i][j].ToString()) + "\",");
                        }
                    }
                    if (i == feeSystemDataTable.Rows.Count - 1)
                    {
                        resStrBulder.Append("]}");
                    }
                    else
                    {
                        resStrBulder.Append("]},");
                    }

                }
                resStrBulder.Append("]");
                resStrBulder.Append("}");
                return resStrBulder.ToString();
            }
        }
    }
}
