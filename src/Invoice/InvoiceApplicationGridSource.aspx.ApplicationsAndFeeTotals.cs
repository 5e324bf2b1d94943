/*
 * Serves the invoice application page's data requests from SQL built out of client search text and
 * page fields. GetInvoiceApplicationAll adds the user's visible-range filter, selects one page of
 * non-deleted applications with TOP and NOT IN, turns BILLSTATUS codes into labels through
 * getBillStatusNameTable, and returns a grid object of rows. CacheOrderFee reads the selected
 * business rows and checks each bsno against the user's operate range. On a check it loads those
 * rows' open fees through GetSearchSql and caches them in Session under the name it is given; on
 * an uncheck it removes the named bsnos from that cached table. Either path ends in GetSumFeeJson,
 * which totals receivable and payable RMB and USD amounts, stores them in a one-row Session table
 * under strTotalCacheName and returns them as JSON with a state code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.Collections;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.Authority;

namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationGridSource : System.Web.UI.Page
    {
        /// <summary>
        ///   获取发票申请列表 
        /// </summary>
        /// <returns></returns>
        private string GetInvoiceApplicationAll()
        {
            // The data-access object is used once, to run whichever SELECT statement the branches
            // below build.
            InvoiceDA invoiceDA = new InvoiceDA();

            DataTable dtFee;
            #region 拼装SQL
            // sqlWhere first collects " AND ..." filter fragments from the search text, and the
            // paging branches then overwrite it with the complete SELECT that includes those
            // fragments.
            string sqlWhere = ""; //查询条件（搜索查询条件）
            string sqlTop = ""; //(查询结果集为第一页，获取ShowPage行记录)
            string sqlNotIn = "";//(查询结果集不是第一页，需去除的记录集)
            string sqlNotInTop = "";//(查询结果集不是第一页，最后整理需要显示的记录集)
            // A null or blank search adds no filter, so only the delete flag and the visible-range
            // filter limit the list.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Braces and brackets are stripped so text like {"cus":"ABC","no":""} becomes
                    // comma-separated "key":"value" pairs. Single quotes are doubled because each
                    // value is placed inside a SQL string literal.
                    string str = @strSearch;
                    str = str.Replace("{", "");
                    str = str.Replace("}", "");
                    str = str.Replace("[", "");
                    str = str.Replace("]", "");
                    str = str.Replace("'", "''");
                    // A value that itself contains a comma is split into separate items. An item
                    // with no colon has no index 1, so the check below throws
                    // IndexOutOfRangeException.
                    String[] searchKeyValue = str.Split(new char[] { ',' });
                    for (int q = 0; q < searchKeyValue.Length; q++)
                    {
                        string item = searchKeyValue[q];
                        String[] finalKeyValue = item.Split(new char[] { ':' });
                        // Pairs whose value is blank after removing quotes are skipped, so "no":""
                        // adds no condition.
                        if (!finalKeyValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (finalKeyValue[0].Replace("\"", ""))
                            {
                                // Style 20 with char(10) keeps only the yyyy-mm-dd part of
                                // APPLYTIME, so both date bounds compare whole days as text and
                                // include the boundary day.
                                case "btime": //开始时间
                                    sqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", finalKeyValue[1].Replace("\"", ""));
                                    break;
                                case "etime": //结束时间
                                    sqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", finalKeyValue[1].Replace("\"", ""));
                                    break;
                                case "cus": //客户名称
                                    // The % on both sides makes the customer name and bill number
                                    // filters substring matches.
                                    sqlWhere += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", finalKeyValue[1].Replace("\"", ""));
                                    break;
                                case "no": //申请单号
                                    sqlWhere += string.Format(" AND A.BILLNO LIKE '%{0}%'", finalKeyValue[1].Replace("\"", ""));
                                    break;
                                case "invoicenum"://发票号码
                                    // Selects applications whose BILLNO appears in ch_fee_do next
                                    // to a fee whose invoice number contains the text, limited to
                                    // bill numbers that contain IA.
                                    sqlWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where INVOICENUM LIKE '%{0}%') and BILLNO LIKE '%IA%')", finalKeyValue[1].Replace("\"", ""));
                                    break;
                                case "mblno"://提单号
                                    // Same chain as the invoice-number filter, but the fees are
                                    // reached through their bsno in VW_Settlement, matched on
                                    // MBLNO.
                                    sqlWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%IA%') ", finalKeyValue[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            // Stays empty when the user has no operate right on the list module, so visibility
            // then adds no restriction. Otherwise the returned SQL is inserted verbatim into the
            // outer query and into the NOT IN subquery.
            string strWhereVisible = "";
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                strWhereVisible = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.INVOICEAPPLIST, strShowName, strCompanyID, strDeptName, strUserID);
            }

            // Paging runs only when both the page number and the page size are positive. Any other
            // values take the branch that builds a WHERE 1<0 query, which returns no rows and
            // yields {rows:[]}.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                // The first page needs no exclusion subquery, only TOP page-size over the filtered
                // rows ordered by BILLNO descending.
                if (iCurrentPage == 1)
                {

                    #region 中间SQL语句
                    sqlTop = "top " +
                              iShowPage;
                    // Placeholder {1} takes the visibility SQL and {2} the search fragments.
                    // INVOICENO is one invoice number taken by TOP 1 without ordering from the
                    // application's linked fees. A NULL ISDELETE counts as not deleted.
                    sqlWhere = string.Format(
                        " SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,INVOICENO=(select top 1 INVOICENUM from ch_fee where gid in(select feeid from ch_fee_do where billno=A.BILLNO)),A.CUSTOMERNAME,A.INVOICECUSTNAME,A.APPLYAMOUNT,A.CURRENCY,B.SHOWNAME ,A.APPLYTIME,A.OPERATOR,A.OPERATETIME  FROM ch_fee_invoiceapplication as A LEFT JOIN [user] as B ON A.Applicant = B.GID WHERE 1>0 AND ISNULL(ISDELETE,0) <> 1 {1} {2} ORDER BY BILLNO DESC ", 
                        sqlTop,
                        strWhereVisible,
                        sqlWhere);
                    #endregion
                }
                else
                {
                    #region 中间SQL语句
                    // Later pages skip the first page-size times (page minus one) GIDs. Example:
                    // with 20 per page and page 3, the subquery takes TOP 40 GIDs, and the outer
                    // query returns the next TOP 20, which are rows 41 to 60 in the same order.
                    sqlNotInTop = "top " +
                        iShowPage * (iCurrentPage - 1);
                    sqlTop = "top " +
                        iShowPage;
                    // The visibility and search fragments are concatenated into the format string
                    // itself. Any brace in them would therefore be read as a placeholder, which is
                    // why brace-free input matters here. The inner and outer queries must keep
                    // identical filters and ordering, or pages would overlap or skip rows.
                    sqlWhere = string.Format(
                        " SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,INVOICENO=(select top 1 INVOICENUM from ch_fee where gid in(select feeid from ch_fee_do where billno=A.BILLNO)),A.CUSTOMERNAME,A.INVOICECUSTNAME,A.APPLYAMOUNT,A.CURRENCY,B.SHOWNAME ,A.APPLYTIME,A.OPERATOR,A.OPERATETIME  FROM ch_fee_invoiceapplication as A LEFT JOIN [user] as B ON A.Applicant = B.GID WHERE A.GID NOT IN  (SELECT {1} A.GID FROM ch_fee_invoiceapplication A LEFT JOIN [user] as B ON A.Applicant = B.GID WHERE 1>0 AND ISNULL(ISDELETE,0) <> 1 " + strWhereVisible + sqlWhere + " ORDER BY BILLNO DESC )  AND ISNULL(ISDELETE,0) <> 1 " + strWhereVisible + sqlWhere + " ORDER BY BILLNO DESC ", sqlTop, sqlNotInTop);                  
                    #endregion
                }
            }
            else
            {
                // 1<0 is always false, so this query returns the same columns with no rows.
                sqlWhere = "SELECT  A.GID,A.BILLNO,A.BILLSTATUS,INVOICENO=(select top 1 INVOICENUM from ch_fee where gid in(select feeid from ch_fee_do where billno=A.BILLNO)),A.CUSTOMERNAME,A.INVOICECUSTNAME,A.APPLYAMOUNT,A.CURRENCY,B.SHOWNAME ,A.APPLYTIME,A.OPERATOR,A.OPERATETIME  FROM ch_fee_invoiceapplication as A LEFT JOIN [user] as B ON A.Applicant = B.GID WHERE 1<0 ";
            }

            #endregion

            // The relabelled copy keeps GID as column 0, which the loop below uses as the row id.
            dtFee = getBillStatusNameTable(invoiceDA.GetExcuteSql(sqlWhere).Tables[0]);

            // Builds a JavaScript-style object with unquoted keys:
            // {rows:[{id:"GID",data:["0",...]},...]}. Each cell is written as ToString() inside
            // double quotes.
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int m = 0; m < dtFee.Rows.Count; m++)
            {
                strResult.Append("{id:\"" + dtFee.Rows[m][0].ToString() + "\",");
                strResult.Append("data:[");
                // Every data array starts with a constant "0" cell, followed by columns 1 to last.
                // Example: a 12-column table gives "0" plus 11 values, so the array has as many
                // cells as the table has columns.
                strResult.Append("\"0\",");



                for (int n = 1; n < dtFee.Columns.Count; n++)
                {
                    // A comma follows every cell except the last one of the row.
                    if (n == dtFee.Columns.Count - 1)
                    {
                        strResult.Append("\"" + dtFee.Rows[m][n].ToString() + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + dtFee.Rows[m][n].ToString() + "\",");
                    }
                }
                // Row objects are comma-separated with no trailing comma. An empty table leaves
                // only the wrapper {rows:[]}.
                if (m == dtFee.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }


            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }


        /// <summary>
        /// Returns a new table in which BILLSTATUS and INVOICETYPE hold label strings and every
        /// other column is copied with its type. The schema is built only when the first row is
        /// read (istable flag), so an input with no rows returns a table with no columns.
        /// </summary>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {

            DataTable dt = tempTable;
            DataTable newdt = new DataTable();
            int istable = 0;
            for (int m = 0; m < dt.Rows.Count; m++)
            {

                if (istable == 0)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].ColumnName.Equals("BILLSTATUS"))
                        {
                            DataColumn DateCol = new DataColumn();
                            DateCol.ColumnName = dt.Columns[i].ColumnName;
                            // The column becomes String because integer status codes are replaced
                            // by label text.
                            DateCol.DataType = System.Type.GetType("System.String");
                            newdt.Columns.Add(DateCol);
                        }
                        else if (dt.Columns[i].ColumnName.Equals("INVOICETYPE"))
                        {
                            DataColumn DateCol = new DataColumn();
                            DateCol.ColumnName = dt.Columns[i].ColumnName;
                            DateCol.DataType = System.Type.GetType("System.String");
                            newdt.Columns.Add(DateCol);
                        }
                        else
                        {
                            DataColumn DateCol = new DataColumn();
                            DateCol.ColumnName = dt.Columns[i].ColumnName;
                            DateCol.DataType = dt.Columns[i].DataType;
                            newdt.Columns.Add(DateCol);
                        }


                    }
                    istable = 1;
                }


                DataRow newDR = newdt.NewRow();

                for (int j = 0; j < dt.Columns.Count; j++)
                {

                    if (dt.Columns[j].ColumnName.Equals("BILLSTATUS"))
                    {
                        // int.Parse runs on the cell text, so a DBNull or non-numeric status
                        // throws FormatException. Codes outside 1 to 4 get an empty label.
                        int status = int.Parse(dt.Rows[m][j].ToString());
                        string statusVal = "";
                        switch (status)
                        {
                            case 1: statusVal = "未提交";
                                break;
                            case 2: statusVal = "已提交";
                                break;
                            case 3: statusVal = "已开出";
                                break;
                            case 4: statusVal = "已驳回";
                                break;
                        }
                        // Cells are set by column name, which works because the new schema copies
                        // every source column name in order.
                        newDR[dt.Columns[j].ColumnName] = statusVal;
                    }
                    else if (dt.Columns[j].ColumnName.Equals("INVOICETYPE"))
                    {
                        int status = int.Parse(dt.Rows[m][j].ToString());
                        string statusVal = "";
                        switch (status)
                        {
                            // Only invoice types 1 and 2 have labels; any other number becomes an
                            // empty string, and a DBNull throws when parsed.
                            case 1: statusVal = "申请发票";
                                break;
                            case 2: statusVal = "自由发票";
                                break;
                        }
                        newDR[dt.Columns[j].ColumnName] = statusVal;
                    }
                    else
                    {
                        // Columns that are not relabelled keep the original cell value, including
                        // DBNull.
                        newDR[dt.Columns[j].ColumnName] = dt.Rows[m][j];
                    }

                }
                newdt.Rows.Add(newDR);


            }
            return newdt;
        }

        /// <summary>
        /// Same copy-and-relabel pattern for FEETYPE: 1 and 2 become direction labels, other
        /// numbers become empty, and a non-numeric value throws. An input with no rows again
        /// returns a table with no columns.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {

            DataTable dt = tempTable;
            DataTable newdt = new DataTable();
            int istable = 0;
            for (int m = 0; m < dt.Rows.Count; m++)
            {

                if (istable == 0)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn DateCol = new DataColumn();
                            DateCol.ColumnName = dt.Columns[i].ColumnName;
                            DateCol.DataType = System.Type.GetType("System.String");
                            newdt.Columns.Add(DateCol);
                        }
                        else
                        {
                            DataColumn DateCol = new DataColumn();
                            DateCol.ColumnName = dt.Columns[i].ColumnName;
                            DateCol.DataType = dt.Columns[i].DataType;
                            newdt.Columns.Add(DateCol);
                        }


                    }
                    istable = 1;
                }


                DataRow newDR = newdt.NewRow();

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (dt.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        int feeType = int.Parse(dt.Rows[m][j].ToString());
                        string feeTypeVal = "";
                        switch (feeType)
                        {
                            case 1: feeTypeVal = "收"; break;
                            case 2: feeTypeVal = "付"; break;
                        }
                        newDR[dt.Columns[j].ColumnName] = feeTypeVal;
                    }
                    else
                    {
                        newDR[dt.Columns[j].ColumnName] = dt.Rows[m][j];
                    }

                }
                newdt.Rows.Add(newDR);


            }
            return newdt;
        }

        /// <summary>
        /// 缓存勾选的费用
        /// </summary>
        /// <param name="tempSelectedOrder">勾选的费用列表</param>
        /// <param name="tempOrderCacheName">缓存名称</param>
        /// <returns></returns>
        private string CacheOrderFee(string tempSelectedOrder, string tempOrderCacheName)
        {
            // Stays empty when strCheckType is null, or when an uncheck finds no cached table or
            // no bsno in the selection.
            string strResult = "";

            // flag holds the result of the latest CheckOperateRange call and is not reset for each
            // bsno. When no check runs, the previous value applies, and the initial 0 counts a
            // bsno as rejected.
            int flag = 0;
            // Counts bsnos that failed the range check. GetSumFeeJson receives this count negated
            // as its state, so 2 rejections give state -2.
            int tempCheckCount = 0;
            UserAuthorityManage tempAuthorityManage = null;
            // The authority module depends on strDoTypeName. For any other value the manager stays
            // null, and it is never dereferenced because the checks below test the same two names.
            if (strDoTypeName == "app")
            {
                tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceAppSearch");
            }
            else if (strDoTypeName == "import")
            {
                tempAuthorityManage = new UserAuthorityManage(strUserID, "modInvoiceImport");
            }

            // Collects every bsno in the selection, whether or not it passed the range check. The
            // uncheck path removes cached rows for all of them.
            ArrayList tempSelectedArray = new ArrayList();

            string tempValidateOrder = "";
            string tempOrderString = tempSelectedOrder;
            string str = "";
            // Expects text like [{"bsno":"A1",...},{"bsno":"B2",...}]. Only the text between the
            // first [ and the first ] is read, and input without both leaves everything empty.
            if (tempOrderString.IndexOf("[") >= 0 && tempOrderString.IndexOf("]") > 0)
            {
                str = tempOrderString.Substring(tempOrderString.IndexOf("[") + 1, tempOrderString.IndexOf("]") - tempOrderString.IndexOf("[") - 1);

                // Splitting on "},{" separates the row objects. The leftover outer braces are
                // removed next. Example: {"bsno":"A1"},{"bsno":"B2"} yields "bsno":"A1" and
                // "bsno":"B2".
                string[] RowData = str.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (RowData.Length > 0)
                {
                    for (int i = 0; i < RowData.Length; i++)
                    {
                        RowData[i] = RowData[i].ToString().Replace("{", "");
                        RowData[i] = RowData[i].ToString().Replace("}", "");
                        string item = RowData[i];
                        String[] tempKeyArray = item.Split(new char[] { ',' });
                        if (tempKeyArray.Length > 0)
                        {
                            FeeDoEntity tempFeeDoEntity = new FeeDoEntity();
                            for (int j = 0; j < tempKeyArray.Length; j++)
                            {
                                string item2 = tempKeyArray[j];
                                String[] tempArray = item2.Split(new char[] { ':' });
                                // Only the bsno key triggers any action; other keys in a row are
                                // ignored.
                                switch (tempArray[0].Replace("\"", ""))
                                {
                                    case "bsno": //业务id
                                        tempSelectedArray.Add(tempArray[1].ToString().Replace("\"", "").Trim());

                                        if (strDoTypeName == "app")
                                        {
                                            if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                                            {
                                                // A result of 1 is treated as permission to use this
                                                // business row, and any other result counts as a
                                                // rejection.
                                                flag = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEAPPSEARCH, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempArray[1].ToString().Replace("\"", "").Trim(), "", strUserID);
                                            }
                                        }
                                        else if (strDoTypeName == "import")
                                        {
                                            if (tempAuthorityManage.OperateType != AuthorityType.NULL)
                                            {
                                                flag = tempAuthorityManage.CheckOperateRange(ModuleType.INVOICEIMPORT, tempAuthorityManage.OperateType, strShowName, strCompanyID, strDeptName, tempArray[1].ToString().Replace("\"", "").Trim(), "", strUserID);
                                            }
                                        }

                                        if (flag == 1)
                                        {
                                            // Permitted bsnos build a quoted SQL list such as
                                            // 'A1','B2', with single quotes doubled. The trailing
                                            // comma is trimmed before the list is used.
                                            tempValidateOrder = tempValidateOrder + "'" + tempArray[1].ToString().Replace("\"", "").Trim().Replace("'", "''") + "',";
                                        }
                                        else
                                        {
                                            tempCheckCount++;
                                            
                                        }
                                        break;

                                    

                                }
                            }


                        }

                    }
                }
            }

            #region 获取对应费用并缓存及统计且返回Json
            // "check", compared after trimming and in any case, loads fees for the permitted
            // bsnos. Any other non-null value runs the removal path, and null does nothing.
            if (strCheckType != null)
            {
                if (strCheckType.Trim().ToLower().Equals("check"))
                {
                    #region 直接返回对应的费用
                    #region 整理有效Order字符串，并返回对应费用，也有可能包括全部费用(包括申请TAG为1的费用也需要过滤掉)
                    if (tempValidateOrder.Trim().EndsWith(","))
                    {
                        tempValidateOrder = tempValidateOrder.Substring(0, tempValidateOrder.Length - 1);
                    }
                    // With no permitted bsno, the list becomes '' so that IN (...) still has an
                    // element.
                    if (tempValidateOrder.Trim().Equals(""))
                    {
                        tempValidateOrder = "''";
                    }
                    // The fee query combines the page's current search filters with the permitted
                    // bsno list.
                    string strExcuteSQL = GetSearchSql(strSearch, tempValidateOrder);
                    DataTable tempFeeTable = new DataTable();
                    FeeDA feeda = new FeeDA();
                    tempFeeTable = feeda.GetExcuteSql(strExcuteSQL).Tables[0];
                    // The cache is written only when fees are found, so an empty result leaves any
                    // earlier table under this name in place.
                    if (tempFeeTable.Rows.Count > 0)
                    {
                        Session[tempOrderCacheName] = tempFeeTable;
                    }
                    // With rejections the call is (-count, 0, false), and GetSumFeeJson still sums
                    // the rows. With none it is (1, 1, true), which also sums and stores totals.
                    if (tempCheckCount > 0)
                    {
                        strResult = GetSumFeeJson(tempFeeTable, (-1) * tempCheckCount, 0, false);
                    }
                    else
                    {
                        strResult = GetSumFeeJson(tempFeeTable, 1, 1, true);
                    }
                    #endregion
                    #endregion
                }
                else
                {
                    #region 去掉取消部分，统计重计算后的费用Json并返回
                    // Without a cached table under this name, nothing is removed and the empty
                    // result is returned.
                    if (Session[tempOrderCacheName] != null)
                    {
                        DataTable tempFeeTable = (DataTable)Session[tempOrderCacheName];
                        if (tempSelectedArray.Count > 0)
                        {
                            // Every selected bsno is removed, including those that passed the
                            // range check. Setting i to -1 restarts the scan at row 0 after each
                            // removal, because Remove shifts later rows down. Example: for rows
                            // [A1,B2,A1] and bsno A1, index 0 goes, then the rescan removes the A1
                            // that moved to index 1.
                            for (int j = 0; j < tempSelectedArray.Count; j++)
                            {
                                for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                                {
                                    if (tempFeeTable.Rows[i]["BSNO"].ToString().Trim().Equals(tempSelectedArray[j].ToString()))
                                    {
                                        tempFeeTable.Rows.Remove(tempFeeTable.Rows[i]);
                                        i = -1;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                            // An emptied table drops its cache entry. GetSumFeeJson then takes its
                            // no-rows branch and returns zero totals with the given state.
                            if (tempFeeTable.Rows.Count == 0)
                            {
                                Session.Remove(tempOrderCacheName);
                                if (tempCheckCount > 0)
                                {
                                    strResult = GetSumFeeJson(tempFeeTable, (-1) * tempCheckCount, 0, false);
                                }
                                else
                                {
                                    strResult = GetSumFeeJson(tempFeeTable, 1, 2, true);
                                }
                            }
                            else
                            {
                                // The reduced table is stored again under the same name. With no
                                // rejections the state is 1 and the check type is 2, which
                                // GetSumFeeJson handles in its tempCheckAll branch.
                                Session[tempOrderCacheName] = tempFeeTable;
                                if (tempCheckCount > 0)
                                {
                                    strResult = GetSumFeeJson(tempFeeTable, (-1) * tempCheckCount, 0, false);
                                }
                                else
                                {
                                    strResult = GetSumFeeJson(tempFeeTable, 1, 2, true);
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion

            return strResult;

        }

        /// <summary>
        /// Sums the CTL column by FEETYPE and by currency, then nets the sums. FEETYPE 1 goes into
        /// the recv totals and 2 into the pay totals. Only RMB and USD are counted, after trimming
        /// and uppercasing, so rows in other currencies or of other fee types are ignored.
        /// </summary>
        private string GetSumFeeJson(DataTable tempFeeTable, int tempState, int tempCheckType, bool tempCheckAll)
        {
            StringBuilder strJson = new StringBuilder();
            decimal tempTotalRecvRMB = 0;
            decimal tempTotalPayRMB = 0;
            decimal tempTotalRecvUSD = 0;
            decimal tempTotalPayUSD = 0;
            decimal tempTotalRMB = 0;
            decimal tempTotalUSD = 0;
            if (tempFeeTable != null)
            {
                if (tempFeeTable.Rows.Count > 0)
                {
                    // Check type 1 always sums and stores the totals. Other types sum only when
                    // tempCheckAll is false.
                    if (tempCheckType == 1)
                    {
                        for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                        {
                            string tempCurrency = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                            // CTL is the open-amount column built by GetSearchSql. A DBNull or
                            // non-numeric CTL or FEETYPE makes Parse throw.
                            decimal tempAmount = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                            int tempFeeType = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                            if (tempFeeType == 1)
                            {
                                if (tempCurrency == "RMB")
                                {
                                    if (tempAmount != 0)
                                    {
                                        tempTotalRecvRMB = tempTotalRecvRMB + tempAmount;
                                    }
                                }
                                else if (tempCurrency == "USD")
                                {
                                    if (tempAmount != 0)
                                    {
                                        tempTotalRecvUSD = tempTotalRecvUSD + tempAmount;
                                    }
                                }
                            }
                            else if (tempFeeType == 2)
                            {
                                if (tempCurrency == "RMB")
                                {
                                    if (tempAmount != 0)
                                    {
                                        tempTotalPayRMB = tempTotalPayRMB + tempAmount;
                                    }
                                }
                                else if (tempCurrency == "USD")
                                {
                                    if (tempAmount != 0)
                                    {
                                        tempTotalPayUSD = tempTotalPayUSD + tempAmount;
                                    }
                                }
                            }
                        }
                        // For paysettle and paysettleapp the net is pay minus receive; otherwise
                        // receive minus pay. Example: recv RMB 1000 and pay RMB 300 give totalrmb
                        // 700, or -700 for the pay-settle types.
                        if (strDoTypeName == "paysettle" || strDoTypeName == "paysettleapp")
                        {
                            tempTotalRMB = tempTotalPayRMB - tempTotalRecvRMB;
                            tempTotalUSD = tempTotalPayUSD - tempTotalRecvUSD;
                        }
                        else
                        {
                            tempTotalRMB = tempTotalRecvRMB - tempTotalPayRMB;
                            tempTotalUSD = tempTotalRecvUSD - tempTotalPayUSD;
                        }

                        #region 生成json返回
                        strJson.Append("{");
                        strJson.Append("\"totals\":");
                        strJson.Append("[");
                        strJson.Append("{");
                        // Totals are written with decimal.ToString(), and the state goes last so
                        // the consumer can read the outcome with the sums.
                        strJson.Append("\"recvrmb\":" + tempTotalRecvRMB.ToString() + ",");
                        strJson.Append("\"recvusd\":" + tempTotalRecvUSD.ToString() + ",");
                        strJson.Append("\"payrmb\":" + tempTotalPayRMB.ToString() + ",");
                        strJson.Append("\"payusd\":" + tempTotalPayUSD.ToString() + ",");
                        strJson.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                        strJson.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                        strJson.Append("\"state\":" + tempState.ToString());
                        strJson.Append("}");
                        strJson.Append("]");
                        strJson.Append("}");
                        #endregion

                        #region 写入Session
                        // The totals cache is reused if present; otherwise CreateTotalTable
                        // supplies it, and one row is added so that Rows[0] exists before it is
                        // written. Values are stored as strings.
                        DataTable tempCacheFeeTotal = null;
                        if (Session[strTotalCacheName] != null)
                        {
                            tempCacheFeeTotal = (DataTable)Session[strTotalCacheName];
                        }
                        else
                        {
                            tempCacheFeeTotal = CreateTotalTable();
                            DataRow tempRow = tempCacheFeeTotal.NewRow();
                            tempCacheFeeTotal.Rows.Add(tempRow);
                        }
                        tempCacheFeeTotal.Rows[0]["RECVRMB"] = tempTotalRecvRMB.ToString();
                        tempCacheFeeTotal.Rows[0]["RECVUSD"] = tempTotalRecvUSD.ToString();
                        tempCacheFeeTotal.Rows[0]["PAYRMB"] = tempTotalPayRMB.ToString();
                        tempCacheFeeTotal.Rows[0]["PAYUSD"] = tempTotalPayUSD.ToString();
                        tempCacheFeeTotal.Rows[0]["TOTALRMB"] = tempTotalRMB.ToString();
                        tempCacheFeeTotal.Rows[0]["TOTALUSD"] = tempTotalUSD.ToString();
                        Session[strTotalCacheName] = tempCacheFeeTotal;
                        #endregion
                    }
                    else
                    {
                        // With tempCheckAll true and a check type other than 1, as the uncheck
                        // path passes, the totals cache is removed and all totals are returned as
                        // 0, even when rows remain.
                        if (tempCheckAll)
                        {
                            if (Session[strTotalCacheName] != null)
                            {
                                Session.Remove(strTotalCacheName);
                            }

                            #region 生成json返回
                            strJson.Append("{");
                            strJson.Append("\"totals\":");
                            strJson.Append("[");
                            strJson.Append("{");
                            strJson.Append("\"recvrmb\":0,");
                            strJson.Append("\"recvusd\":0,");
                            strJson.Append("\"payrmb\":0,");
                            strJson.Append("\"payusd\":0,");
                            strJson.Append("\"totalrmb\":0,");
                            strJson.Append("\"totalusd\":0,");
                            strJson.Append("\"state\":" + tempState.ToString());
                            strJson.Append("}");
                            strJson.Append("]");
                            strJson.Append("}");
                            #endregion
                        }
                        else
                        {
                            // With tempCheckAll false, the same summation, netting and cache write
                            // as check type 1 run. This is the branch taken when some bsnos were
                            // rejected.
                            for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                            {
                                string tempCurrency = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                                decimal tempAmount = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                                int tempFeeType = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                                if (tempFeeType == 1)
                                {
                                    if (tempCurrency == "RMB")
                                    {
                                        if (tempAmount != 0)
                                        {
                                            tempTotalRecvRMB = tempTotalRecvRMB + tempAmount;
                                        }
                                    }
                                    else if (tempCurrency == "USD")
                                    {
                                        if (tempAmount != 0)
                                        {
                                            tempTotalRecvUSD = tempTotalRecvUSD + tempAmount;
                                        }
                                    }
                                }
                                else if (tempFeeType == 2)
                                {
                                    if (tempCurrency == "RMB")
                                    {
                                        if (tempAmount != 0)
                                        {
                                            tempTotalPayRMB = tempTotalPayRMB + tempAmount;
                                        }
                                    }
                                    else if (tempCurrency == "USD")
                                    {
                                        if (tempAmount != 0)
                                        {
                                            tempTotalPayUSD = tempTotalPayUSD + tempAmount;
                                        }
                                    }
                                }
                            }
                            if (strDoTypeName == "paysettle" || strDoTypeName == "paysettleapp")
                            {
                                tempTotalRMB = tempTotalPayRMB - tempTotalRecvRMB;
                                tempTotalUSD = tempTotalPayUSD - tempTotalRecvUSD;
                            }
                            else
                            {
                                tempTotalRMB = tempTotalRecvRMB - tempTotalPayRMB;
                                tempTotalUSD = tempTotalRecvUSD - tempTotalPayUSD;
                            }

                            #region 生成json返回
                            strJson.Append("{");
                            strJson.Append("\"totals\":");
                            strJson.Append("[");
                            strJson.Append("{");
                            strJson.Append("\"recvrmb\":" + tempTotalRecvRMB.ToString() + ",");
                            strJson.Append("\"recvusd\":" + tempTotalRecvUSD.ToString() + ",");
                            strJson.Append("\"payrmb\":" + tempTotalPayRMB.ToString() + ",");
                            strJson.Append("\"payusd\":" + tempTotalPayUSD.ToString() + ",");
                            strJson.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                            strJson.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                            strJson.Append("\"state\":" + tempState.ToString());
                            strJson.Append("}");
                            strJson.Append("]");
                            strJson.Append("}");
                            #endregion

                            #region 写入Session
                            DataTable tempCacheFeeTotal = null;
                            if (Session[strTotalCacheName] != null)
                            {
                                tempCacheFeeTotal = (DataTable)Session[strTotalCacheName];
                            }
                            else
                            {
                                tempCacheFeeTotal = CreateTotalTable();
                                DataRow tempRow = tempCacheFeeTotal.NewRow();
                                tempCacheFeeTotal.Rows.Add(tempRow);
                            }
                            tempCacheFeeTotal.Rows[0]["RECVRMB"] = tempTotalRecvRMB.ToString();
                            tempCacheFeeTotal.Rows[0]["RECVUSD"] = tempTotalRecvUSD.ToString();
                            tempCacheFeeTotal.Rows[0]["PAYRMB"] = tempTotalPayRMB.ToString();
                            tempCacheFeeTotal.Rows[0]["PAYUSD"] = tempTotalPayUSD.ToString();
                            tempCacheFeeTotal.Rows[0]["TOTALRMB"] = tempTotalRMB.ToString();
                            tempCacheFeeTotal.Rows[0]["TOTALUSD"] = tempTotalUSD.ToString();
                            Session[strTotalCacheName] = tempCacheFeeTotal;
                            #endregion
                        }
                    }


                }
                else
                {
                    #region 生成json返回
                    // A table with no rows returns zero totals with the given state and leaves the
                    // Session totals unchanged.
                    strJson.Append("{");
                    strJson.Append("\"totals\":");
                    strJson.Append("[");
                    strJson.Append("{");
                    strJson.Append("\"recvrmb\":" + tempTotalRecvRMB.ToString() + ",");
                    strJson.Append("\"recvusd\":" + tempTotalRecvUSD.ToString() + ",");
                    strJson.Append("\"payrmb\":" + tempTotalPayRMB.ToString() + ",");
                    strJson.Append("\"payusd\":" + tempTotalPayUSD.ToString() + ",");
                    strJson.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                    strJson.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                    strJson.Append("\"state\":" + tempState.ToString());
                    strJson.Append("}");
                    strJson.Append("]");
                    strJson.Append("}");
                    #endregion
                }

            }
            else
            {
                #region 生成Json返回
                // A null table gets the same zero-totals reply as an empty one.
                strJson.Append("{");
                strJson.Append("\"totals\":");
                strJson.Append("[");
                strJson.Append("{");
                strJson.Append("\"recvrmb\":" + tempTotalRecvRMB.ToString() + ",");
                strJson.Append("\"recvusd\":" + tempTotalRecvUSD.ToString() + ",");
                strJson.Append("\"payrmb\":" + tempTotalPayRMB.ToString() + ",");
                strJson.Append("\"payusd\":" + tempTotalPayUSD.ToString() + ",");
                strJson.Append("\"totalrmb\":" + tempTotalRMB.ToString() + ",");
                strJson.Append("\"totalusd\":" + tempTotalUSD.ToString() + ",");
                strJson.Append("\"state\":" + tempState.ToString());
                strJson.Append("}");
                strJson.Append("]");
                strJson.Append("}");
                #endregion
            }

            return strJson.ToString();
        }

        /// <summary>
        /// Builds the fee query for a quoted bsno list. A null tempSearch throws at the first
        /// Replace.
        /// </summary>
        private string GetSearchSql(string tempSearch, string tempValidateOrder)
        {
            // Uses the same stripping and quote doubling as the application list search. Each
            // comma-separated item needs a colon, or the value check throws.
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            tempSearch = tempSearch.Replace("'", "''");
            string str = tempSearch;
            String[] searchKeyValue = str.Split(new char[] { ',' });
            string List_WHERE = "";
            string feeWhere = "";
            for (int q = 0; q < searchKeyValue.Length; q++)
            {
                string item = searchKeyValue[q];
                String[] finalKeyValue = item.Split(new char[] { ':' });
                if (!finalKeyValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (finalKeyValue[0].Replace("\"", ""))
                    {
                        case "cus": //客户名称
                            // The customer, fee-name, fee-type and currency filters go into
                            // feeWhere, which is appended to the ch_fee query.
                            feeWhere += string.Format("AND CUSTOMERNAME LIKE '%{0}%' ", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "bno": //业务号
                            List_WHERE += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "bt": //开航时间开始
                            List_WHERE += string.Format(" AND ETD >= '{0}' ", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "et": //开航时间结束
                            List_WHERE += string.Format(" AND ETD <= '{0}' ", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            List_WHERE += string.Format(" AND VESSEL LIKE '%{0}%' ", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            List_WHERE += string.Format(" AND VOYNO LIKE '%{0}%' ", finalKeyValue[1].Replace("\"", ""));
                            break;
                        case "fnm":  //费用名称关键字
                            if (!finalKeyValue[1].Replace("\"", "").Trim().Equals(""))
                            {
                                // Only a value that does not parse as an integer becomes a FEENAME
                                // filter. Example: "THC" fails to parse, stays -1 and adds LIKE
                                // '%THC%'; "12" parses and adds nothing. The text "-1" also parses
                                // to -1 and is used as a name filter.
                                int tempGid = -1;
                                try
                                {
                                    tempGid = int.Parse(finalKeyValue[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (tempGid == -1)
                                {
                                    feeWhere += string.Format(" AND FEENAME LIKE '%{0}%' ", finalKeyValue[1].Replace("\"", ""));
                                }
                            }
                            break;
                        case "fty":  //收入/支出
                            // The fee type must be an integer, or Parse throws. A positive value
                            // filters on that exact FEETYPE, and 0 or less adds no filter.
                            int tempFeeType = int.Parse(finalKeyValue[1].Replace("\"", "").Trim());
                            if (tempFeeType > 0)
                            {
                                feeWhere += string.Format(" AND FEETYPE = {0}", tempFeeType);
                            }
                            break;
                        case "cur":  //币别
                            // Code 1 filters on RMB and code 2 on USD, both as substring matches.
                            // Any other integer adds no filter, and non-numeric text throws.
                            int tempCurrency = int.Parse(finalKeyValue[1].Replace("\"", "").Trim());
                            if (tempCurrency == 1)
                            {
                                feeWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                            }
                            else if (tempCurrency == 2)
                            {
                                feeWhere += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                            }
                            break;
                    }
                }
            }

            // CTL is the amount still open. When ISINVOICE is 1 and not fully invoiced, it is
            // AMOUNT minus the larger of ORDERINVOICE and INVOICE (NULL counts as 0). Otherwise it
            // is AMOUNT minus INVOICE, or minus ORDERINVOICE when ISINVOICE is not 1. Example:
            // AMOUNT 1000, ISINVOICE 1, INVOICE 400, ORDERINVOICE 600 gives 400. Rows must not be
            // fully covered, must belong to a listed bsno and must have FEESTATUS 0, 8 or 9.
            string strExcuteSQL = string.Format(" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT,  CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END as CTL,  CASE WHEN ISINVOICE = 1 THEN CASE WHEN ISNULL(INVOICE,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERINVOICE,0) >= ISNULL(INVOICE,0) THEN AMOUNT - ISNULL(ORDERINVOICE,0) ELSE AMOUNT - ISNULL(INVOICE,0) END  ELSE AMOUNT - ISNULL(INVOICE,0) END ELSE AMOUNT - ISNULL(ORDERINVOICE,0) END as UCTL, REMARK  FROM ch_fee WHERE ((ISINVOICE = 1 AND ISNULL(INVOICE,0) <> AMOUNT) OR (ISINVOICE = 0 AND ISNULL(ORDERINVOICE,0) <> AMOUNT)) AND BSNO IN ({0}) AND (FEESTATUS = 0 OR FEESTATUS = 8 OR FEESTATUS = 9) " + feeWhere, tempValidateOrder);
            return strExcuteSQL;
        }
    }
}
