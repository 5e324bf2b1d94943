/*
 * Answers GET requests with JavaScript object-literal text built from SQL queries over fee,
 * fee-settlement and receive-application tables. Page_Load copies query-string values and the
 * session user into private fields, and the handle value then picks one builder. recvapptotal
 * returns the remaining RMB and USD amounts of one application. ordersearch returns settlement
 * orders on a bill for a given auditor, and feelist returns the fees on a bill for one business
 * number. Both search builders parse a flattened key/value text into extra WHERE clauses, and
 * every free-text value passes through EscapeSql before it goes inside a quoted SQL literal.
 */
namespace CalbeRo.Settlements
{
    using CalbeRo.EntityDA;
    using System;
    using System.Data;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.UI;

    public class RecvAppAuditGridSource : Page
    {
        /// <summary>
        /// Business number from bsno. When it is absent it stays null, EscapeSql passes the null
        /// on, and string.Format renders it as an empty string, so the feelist query then matches
        /// A.BSNO = ''.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// Unescaped fsearch text. feelist runs only when this is non-null, and GetFeeList reads
        /// this field directly rather than taking it as an argument.
        /// </summary>
        private string strFeeSearch;
        /// <summary>
        /// Trimmed and lower-cased, so handle=FeeList and handle=feelist dispatch the same way.
        /// </summary>
        private string strHandle;
        private string strRecvAppGid;
        /// <summary>
        /// Unescaped search text; ordersearch runs only when this is non-null.
        /// </summary>
        private string strSearchCondition;
        private string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Request.QueryString["handle"] != null)
            {
                this.strHandle = base.Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (base.Request.QueryString["recvappid"] != null)
            {
                this.strRecvAppGid = base.Request.QueryString["recvappid"].ToString().Trim();
            }
            if (base.Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                this.strSearchCondition = encoding.GetString(encoding.GetBytes(Regex.Unescape(base.Request.QueryString["search"].ToString())));
            }
            if (base.Session["USERID"] != null)
            {
                this.strUserID = base.Session["USERID"].ToString();
            }
            if (base.Request.QueryString["fsearch"] != null)
            {
                UnicodeEncoding encoding2 = new UnicodeEncoding();
                this.strFeeSearch = encoding2.GetString(encoding2.GetBytes(Regex.Unescape(base.Request.QueryString["fsearch"].ToString())));
            }
            if (base.Request.QueryString["bsno"] != null)
            {
                this.strBSNO = base.Request.QueryString["bsno"].ToString();
            }
            // Each branch tests its own handle value, so at most one builder writes. An unknown
            // handle, or a known one whose required parameter is missing, writes nothing from
            // these builders.
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("recvapptotal") && (this.strRecvAppGid != null))
                {
                    base.Response.Write(this.GetRecvAppTotal());
                }
                if (this.strHandle.Equals("ordersearch") && (this.strSearchCondition != null))
                {
                    base.Response.Write(this.GetSeaeOrderBySearch(this.strSearchCondition));
                }
                if (this.strHandle.Equals("feelist") && (this.strFeeSearch != null))
                {
                    // The business number is passed in, while GetFeeList takes the search text
                    // from the strFeeSearch field.
                    base.Response.Write(this.GetFeeList(this.strBSNO));
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside the quoted SQL literal it is placed
        /// in, e.g. ab'c becomes ab''c; null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the fee-row text for one bill and business number. Search keys: cus filters on
        /// customer name, fnm on fee name, fty on fee type and cur on currency, while billno
        /// supplies the bill that is compared exactly. Without a billno key the query compares
        /// BILLNO to an empty string.
        /// </summary>
        public string GetFeeList(string tempBSNO)
        {
            FeeSettlementDA da = new FeeSettlementDA();
            string tempSqlsearch = "";
            string tempBillno = "";
            string tempUser = "";
            if ((this.strFeeSearch != null) && !this.strFeeSearch.Trim().Equals(""))
            {
                // Braces and brackets are stripped, so a posted object such as
                // {"cus":"ab","fty":"2"} becomes "cus":"ab","fty":"2", which then splits on commas
                // into key:value pieces. A value that itself holds a comma is split apart too.
                string feeSearch = this.strFeeSearch;
                feeSearch = feeSearch.Replace("{", "");
                feeSearch = feeSearch.Replace("}", "");
                feeSearch = feeSearch.Replace("[", "");
                feeSearch = feeSearch.Replace("]", "");
                string[] separator = new string[] { "," };
                string[] conditions = feeSearch.Split(separator, StringSplitOptions.None);
                for (int index = 0; index < conditions.Length; index++)
                {
                    separator = new string[] { ":" };
                    // The key is the text before the first colon and the value the text after it.
                    // A piece with no colon makes pair[1] throw IndexOutOfRangeException, and a
                    // blank value skips the key.
                    string[] pair = conditions[index].Split(separator, StringSplitOptions.None);
                    if (!pair[1].Replace("\"", "").Trim().Equals(""))
                    {
                        int result;
                        switch (pair[0].Replace("\"", ""))
                        {
                            case "cus":
                                tempSqlsearch = tempSqlsearch + string.Format(" AND B.CUSTOMERNAME LIKE '%{0}%' ", EscapeSql(pair[1].Replace("\"", "")));
                                break;

                            case "fnm":
                                // fnm adds a fee-name LIKE only when the value does not parse as
                                // an integer, because result keeps -1 when the parse fails. fnm
                                // "port" filters on port, fnm "12" adds nothing, and fnm "-1"
                                // parses to -1 and so filters on -1.
                                result = -1;
                                try
                                {
                                    result = int.Parse(pair[1].Replace("\"", "").Trim());
                                }
                                catch
                                {
                                }
                                if (result == -1)
                                {
                                    tempSqlsearch = tempSqlsearch + string.Format(" AND A.FEENAME LIKE '%{0}%' ", EscapeSql(pair[1].Replace("\"", "")));
                                }
                                break;

                            case "fty":
                                // A non-numeric fty makes int.Parse throw FormatException, which
                                // is not caught here; 0 or a negative value adds no filter.
                                result = int.Parse(pair[1].Replace("\"", "").Trim());
                                if (result > 0)
                                {
                                    tempSqlsearch = tempSqlsearch + string.Format(" AND A.FEETYPE = {0}", result);
                                }
                                break;

                            case "cur":
                                // Only 1 and 2 filter, as substring matches on RMB and USD. Any
                                // other integer adds nothing, and non-numeric input throws.
                                result = int.Parse(pair[1].Replace("\"", "").Trim());
                                if (result == 1)
                                {
                                    tempSqlsearch = tempSqlsearch + string.Format(" AND B.CURRENCY LIKE '%{0}%' ", "RMB");
                                }
                                else if (result == 2)
                                {
                                    tempSqlsearch = tempSqlsearch + string.Format(" AND B.CURRENCY LIKE '%{0}%' ", "USD");
                                }
                                break;

                            // Trimmed and used below as the exact BILLNO match.
                            case "billno":
                                tempBillno = pair[1].Replace("\"", "").Trim();
                                break;

                            case "user":
                                tempUser = pair[1].Replace("\"", "").Trim();
                                break;
                        }
                    }
                }
            }
            // Filters built from the search text are appended after the fixed WHERE, and CATEGORY
            // = 4 always applies. The last column is the unpaid balance AMOUNT - DOAMOUNT, e.g.
            // 500 - 200 gives 300.
            string tempSql = string.Format(" SELECT A.GID,A.FEETYPE,B.CUSTOMERNAME,A.FEENAME,B.CURRENCY,B.AMOUNT,B.DOAMOUNT,B.AMOUNT - B.DOAMOUNT   FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID WHERE BILLNO = '{0}' AND A.BSNO = '{1}' AND CATEGORY = 4  " + tempSqlsearch, EscapeSql(tempBillno), EscapeSql(tempBSNO));
            // FEETYPE numbers are replaced by text labels before output, so that column reaches
            // the client as a string.
            DataTable statusNameTable = this.getStatusNameTable(da.GetExcuteSql(tempSql).Tables[0]);
            StringBuilder builder = new StringBuilder();
            // The keys rows, id and data are unquoted, so the text is a JavaScript object literal
            // rather than strict JSON; an empty result gives {rows:[]}.
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < statusNameTable.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id and is left out of data. data opens with a
                // constant "0" cell and then holds columns 1 through the last, each written with
                // ToString.
                builder.Append("{id:\"" + statusNameTable.Rows[i][0].ToString() + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < statusNameTable.Columns.Count; j++)
                {
                    if (j != (statusNameTable.Columns.Count - 1))
                    {
                        builder.Append("\"" + statusNameTable.Rows[i][j].ToString() + "\",");
                    }
                    else
                    {
                        builder.Append("\"" + statusNameTable.Rows[i][j].ToString() + "\"");
                    }
                }
                // Only the last row closes without a trailing comma, which keeps the array well
                // formed.
                if (i == (statusNameTable.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Copies every row into a new table whose FEETYPE column is string-typed and holds a label
        /// instead of the number; all other columns keep their type and value. An empty input
        /// yields a table with no columns and no rows.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable table = tempTable;
            DataTable resultTable = new DataTable();
            int columnsAdded = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataColumn column;
                // The schema is copied once, while the first row is handled, so it exists only
                // when there is at least one row.
                if (columnsAdded == 0)
                {
                    for (int m = 0; m < table.Columns.Count; m++)
                    {
                        if (table.Columns[m].ColumnName.Equals("FEETYPE"))
                        {
                            column = new DataColumn();
                            column.ColumnName = table.Columns[m].ColumnName;
                            column.DataType = Type.GetType("System.String");
                            resultTable.Columns.Add(column);
                        }
                        else
                        {
                            column = new DataColumn();
                            column.ColumnName = table.Columns[m].ColumnName;
                            column.DataType = table.Columns[m].DataType;
                            resultTable.Columns.Add(column);
                        }
                    }
                    columnsAdded = 1;
                }
                DataRow row = resultTable.NewRow();
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    if (table.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // FEETYPE must hold an integer. A NULL gives an empty string from
                        // ToString, and int.Parse then throws.
                        int feeType = int.Parse(table.Rows[i][j].ToString());
                        string str = "";
                        // Values 1 and 2 each get the label in their case; any other fee type is
                        // written as an empty string.
                        switch (feeType)
                        {
                            case 1:
                                str = "收";
                                break;

                            case 2:
                                str = "收";
                                break;
                        }
                        row[table.Columns[j].ColumnName] = str;
                    }
                    else
                    {
                        row[table.Columns[j].ColumnName] = table.Rows[i][j];
                    }
                }
                resultTable.Rows.Add(row);
            }
            return resultTable;
        }

        /// <summary>
        /// Returns the amounts of the receive application named by recvappid as
        /// {total:[{id:..,"rmb":..,"usd":..,"rmbsettle":..,"usdsettle":..}]}.
        /// </summary>
        private string GetRecvAppTotal()
        {
            FeePaySettleApplicationDA da = new FeePaySettleApplicationDA();
            // The SETTLERMB and SETTLEUSD aliases hold what is still unsettled, with a NULL
            // settled amount counted as 0. AMOUNTRMB 1000 with SETTLERMB 400 gives rmbsettle 600,
            // and with SETTLERMB NULL it gives 1000.
            string sql = string.Format("SELECT GID,AMOUNTRMB,AMOUNTUSD,AMOUNTRMB-isnull(SETTLERMB,0) as SETTLERMB,AMOUNTUSD-isnull(SETTLEUSD,0) as SETTLEUSD FROM ch_fee_recvapplication WHERE GID = '{0}'", EscapeSql(this.strRecvAppGid));
            DataTable table = da.GetDataSetBySql(sql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("total:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Rows after the first are prefixed with a comma; an unknown GID yields
                // {total:[]}.
                if (i == 0)
                {
                    builder.Append("{id:\"" + table.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    builder.Append(",{id:\"" + table.Rows[i][0].ToString() + "\",");
                }
                builder.Append("\"rmb\":\"" + table.Rows[i][1].ToString() + "\",");
                builder.Append("\"usd\":\"" + table.Rows[i][2].ToString() + "\",");
                builder.Append("\"rmbsettle\":\"" + table.Rows[i][3].ToString() + "\",");
                builder.Append("\"usdsettle\":\"" + table.Rows[i][4].ToString() + "\"}");
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Finds settlement orders whose fees, with status 0 or 8, sit on the given bill and whose
        /// workflow auditor is the given user. It then narrows them with optional filters: bno
        /// matches any of five reference-number columns, bt and et bound ETD, ves and voy match
        /// vessel and voyage, and bty picks a business category.
        /// </summary>
        public string GetSeaeOrderBySearch(string tempSearch)
        {
            string tempBillno = "";
            string tempId = "";
            string tempUserId = "";
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] separator = new string[] { "," };
            string[] conditions = tempSearch.Split(separator, StringSplitOptions.None);
            string tempStrSearch = "";
            int tempBizType = 0;
            for (int index = 0; index < conditions.Length; index++)
            {
                // Splitting on a char makes the value only the text between the first and second
                // colon, so a value containing a colon is cut short. A piece with no colon throws
                // IndexOutOfRangeException.
                string[] pair = conditions[index].Split(new char[] { ':' });
                if (!pair[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (pair[0].Replace("\"", ""))
                    {
                        case "bno":
                            // The same escaped value fills all five {0} placeholders, e.g. bno
                            // "123" gives CUSTNO LIKE '%123%' OR MBLNO LIKE '%123%' and so on.
                            tempStrSearch = tempStrSearch + string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", EscapeSql(pair[1].Replace("\"", "")));
                            break;

                        case "bt":
                            tempStrSearch = tempStrSearch + string.Format(" AND ETD >= '{0}' ", EscapeSql(pair[1].Replace("\"", "")));
                            break;

                        case "et":
                            tempStrSearch = tempStrSearch + string.Format(" AND ETD <= '{0}' ", EscapeSql(pair[1].Replace("\"", "")));
                            break;

                        case "ves":
                            tempStrSearch = tempStrSearch + string.Format(" AND VESSEL LIKE '%{0}%' ", EscapeSql(pair[1].Replace("\"", "")));
                            break;

                        case "voy":
                            tempStrSearch = tempStrSearch + string.Format(" AND VOYNO LIKE '%{0}%' ", EscapeSql(pair[1].Replace("\"", "")));
                            break;

                        case "id":
                            tempId = pair[1].Replace("\"", "");
                            break;

                        case "billno":
                            tempBillno = pair[1].Replace("\"", "");
                            break;

                        case "user":
                            tempUserId = pair[1].Replace("\"", "");
                            break;

                        case "bty":
                            // A non-numeric bty throws FormatException; the number chooses the
                            // OPLBNAME clause below.
                            tempBizType = int.Parse(pair[1].Replace("\"", ""));
                            break;
                    }
                }
            }
            FeeSettlementDA da = new FeeSettlementDA();
            string tempBizTypeName = "";
            // 0 and any number without a case (10, or anything above 12) leave the category
            // unfiltered; each listed number adds an exact OPLBNAME match.
            switch (tempBizType)
            {
                case 0:
                    tempBizTypeName = "";
                    break;

                case 1:
                    tempBizTypeName = " and OPLBNAME='海运出口' ";
                    break;

                case 2:
                    tempBizTypeName = " and OPLBNAME='海运进口' ";
                    break;

                case 3:
                    tempBizTypeName = " and OPLBNAME='空运出口' ";
                    break;

                case 4:
                    tempBizTypeName = " and OPLBNAME='空运进口' ";
                    break;

                case 5:
                    tempBizTypeName = " and OPLBNAME='陆运托运' ";
                    break;

                case 6:
                    tempBizTypeName = " and OPLBNAME='仓储费' ";
                    break;

                case 7:
                    tempBizTypeName = " and OPLBNAME='仓储入库' ";
                    break;

                case 8:
                    tempBizTypeName = " and OPLBNAME='仓储出库' ";
                    break;

                case 9:
                    tempBizTypeName = " and OPLBNAME='陆运派车' ";
                    break;

                case 11:
                    tempBizTypeName = " and OPLBNAME='报关业务' ";
                    break;

                case 12:
                    tempBizTypeName = " and OPLBNAME='大宗散货' ";
                    break;
            }
            // WHERE 1 > 0 lets every later clause start with AND. The category clause lands after
            // the closing parenthesis of the IN subquery, and the search filters follow it, so all
            // of them apply to VW_Settlement columns. A missing billno or user key compares that
            // column to an empty string.
            string tempSql = string.Format(" SELECT BSNO,OPLBNAME, CUSTOMERNAME,MBLNO,HBLNO,CUSTOMNO FROM VW_Settlement WHERE 1 > 0 AND " + " BSNO IN (SELECT A.BSNO FROM ch_fee as A INNER JOIN ch_fee_do as B ON A.GID = B.FEEID " + " INNER JOIN workflow_do as C ON B.BILLNO = C.BILLNO " + " WHERE (A.FEESTATUS = 8 OR A.FEESTATUS = 0) " + " AND B.BILLNO = '{0}' AND C.AUDITOR = '{1}') {2}" + tempStrSearch, EscapeSql(tempBillno), EscapeSql(tempUserId), tempBizTypeName);
            DataTable table = da.GetExcuteSql(tempSql).Tables[0];
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("rows:[");
            // Uses the same row layout as GetFeeList: BSNO is the id, and data starts with "0" and
            // then holds OPLBNAME through CUSTOMNO.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + table.Rows[i][0].ToString() + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j != (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + table.Rows[i][j].ToString() + "\",");
                    }
                    else
                    {
                        builder.Append("\"" + table.Rows[i][j].ToString() + "\"");
                    }
                }
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }
    }
}
