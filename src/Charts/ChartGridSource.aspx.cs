/*
 * Serves two AJAX-style text responses from one page: a grid data set and a chart data set, both
 * built from the same report query. Page_Load first copies the session identity values and the
 * query-string options into fields, then writes the result of the handler named by "handle". Each
 * handler turns a search string stored in Session into a SQL condition fragment and adds a
 * visibility fragment from UserAuthorityManage. It then adds an ORDER BY clause, runs ReportDA,
 * and writes the rows by hand as JavaScript object-literal text. CheckSearchItem, GetOption,
 * GetEqual and GetEqualValueType are the helpers the condition builder calls, in the order the
 * search keys arrive.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Authority;
using CalbeRo.EntityDA;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Globalization;

namespace CalbeRo.Charts
{
    public partial class ChartGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the "op_Seae"/"op_Zenmerio" comparisons
        /// simply fail when the query string has no "oplb".
        /// </summary>
        private string stroplb = "";

        /// <summary>
        /// Lower-cased handler name taken from the query string; it stays null when "handle" is
        /// absent, and then nothing is written.
        /// </summary>
        private string strHandle;
        public string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;

        /// <summary>
        /// Upper-cased column name from "sort"; it is used in ORDER BY only if it is a plain
        /// identifier.
        /// </summary>
        private string strSortName;
        /// <summary>
        /// Upper-cased sort direction; "DES" is widened to "DESC", and anything other than ASC or
        /// DESC falls back to the default sort.
        /// </summary>
        private string strSortIndex;
        /// <summary>
        /// Names the Session key that holds the cached search string; when it is null, no search
        /// condition is built at all.
        /// </summary>
        private string strSearchCacheName;
        /// <summary>
        /// Fills every field before dispatching, because both handlers read the fields rather than
        /// taking parameters. Each session and query value is copied only when present, so a
        /// missing one leaves its field null (or "" for stroplb).
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                // Lower-casing here means "OpSeaeTotal" and "opseaetotal" both reach the same
                // handler.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["sort"] != null)
            {
                strSortName = Request.QueryString["sort"].ToString().Trim().ToUpper();
            }

            if (Request.QueryString["sortindex"] != null)
            {
                // Upper-casing first lets "desc", "Desc" and "des" all end up as "DESC" after the
                // next check.
                strSortIndex = Request.QueryString["sortindex"].ToString().Trim().ToUpper();
                if (strSortIndex.Equals("DES"))
                {
                    strSortIndex = "DESC";
                }
            }

            if (Request.QueryString["searchcachename"] != null)
            {
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
            }

            // The two checks are independent, but a handle can equal only one of the strings, so
            // at most one response body is written; any other handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle == "opseaetotal")
                {
                    Response.Write(GetOpSeaeTotalSource());
                }

                if (strHandle == "opseaechartjson")
                {
                    Response.Write(GetOpSeaeTotalChartJson());
                }
            }               
        }

        /// <summary>
        /// Builds the grid rows text: the Session search condition plus the user's visible-range
        /// SQL, sorted, with the first column as the row id and the remaining columns as string
        /// data. A user with no operate rights gets "{rows:[]}".
        /// </summary>
        public string GetOpSeaeTotalSource()
        {
            var rdda = new ReportDA();
            DataTable datatable;

            // Accumulates the WHERE fragment across loop passes; later keys format or wrap what
            // earlier keys produced, so the key order in the cached string matters.
            var tempCondition = "";
            var tempCacheCondition = "";
            if (strSearchCacheName != null)
            {
                // The Session entry must exist when searchcachename is given; a missing entry
                // makes ToString throw a NullReferenceException.
                tempCacheCondition = Session[strSearchCacheName].ToString();
                var tempStr = tempCacheCondition;
                // Removing every brace and bracket flattens the cached object to "key":"value"
                // pairs. It also means no value can carry a brace, so the later string.Format
                // calls on the accumulated condition only ever see the {0} placeholders added by
                // GetEqual and GetEqualValueType.
                tempStr = tempStr.Replace("{", "");
                tempStr = tempStr.Replace("}", "");
                tempStr = tempStr.Replace("[", "");
                tempStr = tempStr.Replace("]", "");

                // Splits pairs on commas with no quote awareness, so a value that contains a comma
                // is cut into separate pieces.
                var tempArray = tempStr.Split(',');

                // Records the option values seen so far ("1" or "2"), so GetOption can tell
                // whether the connective has changed from the previous one.
                var tempList = new ArrayList();

                for (var I = 0; I < tempArray.Length; I++)
                {
                    var tempValue = tempArray[I];
                    // The key is piece 0 and the value is piece 1; text after a second colon in a
                    // value is dropped. A piece with no colon is harmless only if its key matches
                    // no case, because matched cases read index 1.
                    var tempArrays = tempValue.Split(':');
                    // Validation runs before the switch so that, for a value key, it sees the
                    // condition with the placeholder still in it from the preceding type key.
                    CheckSearchItem(tempArrays, tempCondition);

                    // Keys come in groups of search, equal, type and value. Groups 2 to 6 are
                    // preceded by an option key that joins them to the earlier groups. For
                    // example, search1 "NAME", equal1 "=", type1 "str", value1 "abc" give "(  NAME
                    // = '{0}' " and then "(  NAME  = 'abc'  )".
                    switch (tempArrays[0].Replace("\"", ""))
                    {
                        // Opens a parenthesised clause with the upper-cased column name, which
                        // CheckSearchItem has already limited to an identifier.
                        case "search1":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal1":
                            // Appends the operator with a {0} placeholder (or no placeholder for
                            // IS NULL / IS NOT NULL).
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type1":
                            // Puts the quoting form into the placeholder: "'{0}'" for str and
                            // sdate, a bare "{0}" for bool and int. An unknown type fills it with
                            // nothing.
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value1":
                            // Doubling single quotes keeps a value such as O'Neil inside its
                            // quoted literal. The closing " )" pairs with the "( " opened by the
                            // search key, even when there is no placeholder left to fill.
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option2":
                            // GetOption joins the clauses so far with AND or OR, adding
                            // parentheses when the connective changes. The option is recorded only
                            // after the call, so GetOption compares against the previous option,
                            // not this one.
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search2":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal2":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type2":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value2":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option3":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search3":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal3":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type3":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value3":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option4":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search4":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal4":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type4":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value4":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option5":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search5":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal5":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type5":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value5":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option6":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search6":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal6":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type6":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value6":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                            
                    }
                }
                // The fragment is prefixed with " AND " so it can follow userAuthority in the
                // condition passed to ReportDA. An empty cached string still yields " AND  ".
                tempCondition = " AND " + tempCondition + " ";
            }

            // Stays empty unless the user has operate rights and oplb is one of the two known
            // values.
            var userAuthority = "";
            // Rights are read for the "modOrderManagement" module. The same object decides both
            // the visibility fragment and the early empty return below.
            var usmop = new UserAuthorityManage(strUserID, "modOrderManagement");
            if (usmop.OperateType != AuthorityType.NULL)
            {
                // oplb picks the module type whose visible range is applied: "op_Seae" uses
                // OPSEAELIST and "op_Zenmerio" uses OPSEAILIST.
                if (stroplb == "op_Seae")
                {
                    userAuthority = usmop.GetVisibleRangeSql(usmop.VisibleType, ModuleType.OPSEAELIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    userAuthority = usmop.GetVisibleRangeSql(usmop.VisibleType, ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);

                }
            }

            var tempSort = "";

            // The sort column goes into the SQL text only when it matches an identifier pattern
            // and the direction is exactly ASC or DESC. For example, "ORDERNO"/"DESC" gives "
            // ORDER BY ORDERNO DESC".
            if (strSortName != null && strSortIndex != null
                && Regex.IsMatch(strSortName, "^[A-Za-z_][A-Za-z0-9_]*$")
                && (strSortIndex == "ASC" || strSortIndex == "DESC"))
            {
                tempSort = string.Format(" ORDER BY {0} {1}", strSortName, strSortIndex);
            }
            else
            {
                // Used when sort or sortindex is missing or fails the checks.
                tempSort = string.Format(" ORDER BY {0} {1}", "YEARINT", "DESC");
            }

            // Checked after the condition and sort are built, so a bad search string still throws
            // here even for a user without rights.
            if (usmop.OperateType == AuthorityType.NULL)
            {
                return "{rows:[]}";
            }

            // The authority fragment and the search fragment are concatenated directly, authority
            // first.
            datatable = rdda.GetDataTableSourceByCondtion(ReportType.OPSEAETOTAL, (userAuthority + tempCondition), tempSort);


            StringBuilder builder = new StringBuilder();

            // Keys are written unquoted ({rows:[...]}), so the output is JavaScript object-literal
            // text rather than strict JSON.
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < datatable.Rows.Count; i++)
            {
                // Column 0 becomes the row id; every cell passes through JavaScriptStringEncode
                // before it is placed in quotes.
                builder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(datatable.Rows[i][0].ToString()) + "\",");
                builder.Append("data:[");
                // Data starts at column 1 because column 0 is already the id. A row "7","A","B"
                // becomes {id:"7",data:["A","B"]}.
                for (int j = 1; j < datatable.Columns.Count; j++)
                {
                    // No comma after the last cell, so the array has no trailing comma.
                    if (j == (datatable.Columns.Count - 1))
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(datatable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(datatable.Rows[i][j].ToString()) + "\",");
                    }

                }
                // Rows are separated by commas except after the last. With zero rows the result is
                // "{rows:[]}".
                if (i == (datatable.Rows.Count - 1))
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
        /// Builds the chart series array from the same query as the grid, with the same search
        /// parsing, authority and sort rules. Each row is mapped to named fields by column
        /// position. A user with no operate rights gets "[]".
        /// </summary>
        public string GetOpSeaeTotalChartJson()
        {
            var rdda = new ReportDA();
            DataTable datatable;

            var tempCondition = "";
            var tempCacheCondition = "";
            // Same Session search parsing as the grid handler, with the same key order, validation
            // and quoting rules.
            if (strSearchCacheName != null)
            {
                tempCacheCondition = Session[strSearchCacheName].ToString();
                var tempStr = tempCacheCondition;
                tempStr = tempStr.Replace("{", "");
                tempStr = tempStr.Replace("}", "");
                tempStr = tempStr.Replace("[", "");
                tempStr = tempStr.Replace("]", "");

                var tempArray = tempStr.Split(',');

                var tempList = new ArrayList();

                for (var I = 0; I < tempArray.Length; I++)
                {
                    var tempValue = tempArray[I];
                    var tempArrays = tempValue.Split(':');
                    // As in the grid handler, this check must run before the switch so it sees the
                    // pending placeholder.
                    CheckSearchItem(tempArrays, tempCondition);

                    switch (tempArrays[0].Replace("\"", ""))
                    {
                        case "search1":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal1":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type1":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value1":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option2":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search2":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal2":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type2":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value2":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option3":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search3":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal3":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type3":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value3":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option4":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search4":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal4":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type4":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value4":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option5":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search5":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal5":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type5":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value5":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                        case "option6":
                            tempCondition = GetOption(tempArrays[1].Replace("\"", "").Trim(), tempList, tempCondition);
                            tempList.Add(tempArrays[1].Replace("\"", "").Trim());
                            break;
                        case "search6":
                            tempCondition += "( " + string.Format(" {0} ", tempArrays[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal6":
                            tempCondition += GetEqual(tempArrays[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type6":
                            tempCondition = string.Format(tempCondition, GetEqualValueType(tempArrays[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value6":
                            tempCondition = string.Format(tempCondition, tempArrays[1].Replace("\"", "").Trim().Replace("'", "''")) + " )";
                            break;
                    }
                }
                // The " AND " prefix lets the fragment follow the authority SQL, as in the grid
                // handler.
                tempCondition = " AND " + tempCondition + " ";
            }

            var userAuthority = "";
            var usmop = new UserAuthorityManage(strUserID, "modOrderManagement");
            // Visibility is chosen from oplb exactly as in the grid handler.
            if (usmop.OperateType != AuthorityType.NULL)
            {
                if (stroplb == "op_Seae")
                {
                    userAuthority = usmop.GetVisibleRangeSql(usmop.VisibleType, ModuleType.OPSEAELIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    userAuthority = usmop.GetVisibleRangeSql(usmop.VisibleType, ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);

                }
            }

            var tempSort = "";

            // The same identifier and direction checks guard the ORDER BY text, with YEARINT DESC
            // as the fallback.
            if (strSortName != null && strSortIndex != null
                && Regex.IsMatch(strSortName, "^[A-Za-z_][A-Za-z0-9_]*$")
                && (strSortIndex == "ASC" || strSortIndex == "DESC"))
            {
                tempSort = string.Format(" ORDER BY {0} {1}", strSortName, strSortIndex);
            }
            else
            {
                tempSort = string.Format(" ORDER BY {0} {1}", "YEARINT", "DESC");
            }

            // An empty array keeps the chart side consistent with the grid's empty rows.
            if (usmop.OperateType == AuthorityType.NULL)
            {
                return "[]";
            }

            // The same report type and condition as the grid, so both views show the same rows in
            // the same order.
            datatable = rdda.GetDataTableSourceByCondtion(ReportType.OPSEAETOTAL, (userAuthority + tempCondition), tempSort);


            StringBuilder builder = new StringBuilder();

            // A leading comma on every row after the first keeps the array free of a trailing
            // comma.
            builder.Append("[");
            for (int i = 0; i < datatable.Rows.Count; i++)
            {
                // The id is the 1-based row position, not column 0, so ids run 1, 2, 3 in sort
                // order.
                if (i == 0)
                {
                    builder.Append("{id:\"" + (i + 1) + "\",");
                }
                else
                {
                    builder.Append(",{id:\"" + (i + 1) + "\",");
                }
                
                // Columns are read by position: 1 is year, 2 is month, and yearmonth joins them
                // with a hyphen, so cells "X" and "3" give "X-3". These cells are quoted but not
                // passed through JavaScriptStringEncode.
                builder.Append("year:\"" + datatable.Rows[i][1].ToString() + "\",");
                builder.Append("yearmonth:\"" + datatable.Rows[i][1].ToString() + "-" + datatable.Rows[i][2].ToString() + "\",");
                builder.Append("month:\"" + datatable.Rows[i][2].ToString() + "\",");
                // Columns 3 to 5 (teu, order, profit) are written without quotes, so their text
                // goes into the output as bare numeric literals.
                builder.Append("teu:" + datatable.Rows[i][3].ToString() + ",");
                builder.Append("order:" + datatable.Rows[i][4].ToString() + ",");
                builder.Append("profit:" + datatable.Rows[i][5].ToString() + "}");

            }
            builder.Append("]");
            return builder.ToString();
        }
        /// <summary>
        /// Checks one key/value pair before it is used and throws ArgumentException when the pair
        /// fails. Nothing in this page catches the exception, so it leaves Page_Load. The
        /// tempCondition argument is the condition built so far and is only read.
        /// </summary>
        private void CheckSearchItem(string[] tempArrays, string tempCondition)
        {
            var key = tempArrays[0].Replace("\"", "");
            // For search1 to search6, the column must be an identifier: "ORDER_NO" passes, while
            // "A.B" or "NAME--" is rejected.
            if (Regex.IsMatch(key, "^search[1-6]$"))
            {
                var column = tempArrays[1].Replace("\"", "").Trim();
                if (!Regex.IsMatch(column, "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    throw new ArgumentException("Invalid search column.");
                }
            }
            else if (Regex.IsMatch(key, "^value[1-6]$") && tempCondition.Contains("{0}") && !tempCondition.Contains("'{0}'"))
            {
                // Reached only for value keys whose pending placeholder is unquoted (types bool or
                // int); quoted str and sdate values are not checked here.
                var value = tempArrays[1].Replace("\"", "").Trim();
                decimal number;
                bool flag;
                // Accepts an invariant-culture decimal with an optional sign and a decimal point,
                // such as "-12.5", or a boolean such as "True". "1,000" and "1e3" are rejected
                // because thousands separators and exponents are not allowed.
                if (!decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number)
                    && !bool.TryParse(value, out flag))
                {
                    throw new ArgumentException("Invalid search value.");
                }
            }
        }

        /// <summary>
        /// Joins the condition built so far with AND for "1" or OR for "2". When the connective
        /// differs from the previous option in tempList, the earlier part is wrapped in
        /// parentheses. Any other option returns "", which the caller assigns over the whole
        /// condition.
        /// </summary>
        private string GetOption(string tempOption, ArrayList tempList, string tempCondition)
        {
            var condition = "";
            switch (tempOption)
            {
                // For example, options 2="2" and then 3="1" give " (A OR B) AND ", while 2="1" and
                // then 3="1" give "A AND B AND " with no extra parentheses.
                case "1":
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "1")
                        {
                            // The change of connective from OR to AND wraps everything before it,
                            // so the earlier OR chain binds tighter than the new AND.
                            condition = " (" + tempCondition + ") AND ";
                        }
                        else
                        {
                            condition = tempCondition + " AND ";
                        }
                    }
                    else
                    {
                        condition = tempCondition + " AND ";
                    }
                    break;
                case "2":
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "2")
                        {
                            // The same wrapping applies when switching from AND to OR.
                            condition = " (" + tempCondition + ") OR ";
                        }
                        else
                        {
                            condition = tempCondition + " OR ";
                        }
                    }
                    else
                    {
                        condition = tempCondition + " OR ";
                    }
                    break;
                default:
                    break;
            }
            return condition;
        }

        /// <summary>
        /// Maps an operator token to SQL with a {0} placeholder, which the type and value keys fill
        /// later. The tokens are matched literally, so "&amp;lt" and "&amp;gt" stand for &lt; and
        /// &gt;. An unknown token returns "", which leaves the clause with no operator.
        /// </summary>
        private string GetEqual(string tempEqual)
        {
            var condition = "";
            switch (tempEqual)
            {
                case "=":
                    condition = " = {0} ";
                    break;
                case "&lt":
                    condition = " < {0} ";
                    break;
                case "&gt":
                    condition = " > {0} ";
                    break;
                case "in":
                    // "in" and "notin" become LIKE and NOT LIKE. Any wildcard must already be in
                    // the value, since none is added here.
                    condition = " LIKE {0} ";
                    break;
                case "notin":
                    condition = " NOT LIKE {0} ";
                    break;
                // These two have no placeholder, so the later type and value steps change nothing
                // except adding the closing " )".
                case "null":
                    condition = " IS NULL ";
                    break;
                case "notnull":
                    condition = " IS NOT NULL ";
                    break;
                case "&gt=":
                    condition = " >= {0} ";
                    break;
                case "&lt=":
                    condition = " <= {0} ";
                    break;
                default:
                    break;
            }
            return condition;
        }

        /// <summary>
        /// Returns the placeholder form that string.Format puts into the operator's {0}, so the
        /// value step then fills the inner {0}. For example, " = {0} " with "str" becomes " = '{0}'
        /// ".
        /// </summary>
        private string GetEqualValueType(string typeName)
        {
            var condition = "";
            switch (typeName)
            {
                // Text values and "sdate" values are both quoted. This quoted form is what makes
                // CheckSearchItem skip the numeric check.
                case "str":
                    condition = "'{0}'";
                    break;
                case "sdate":
                    condition = "'{0}'";
                    break;
                // Bare placeholders for "bool" and "int" send the value into SQL unquoted.
                // CheckSearchItem then requires it to parse as a number or a boolean.
                case "bool":
                    condition = "{0}";
                    break;
                case "int":
                    condition = "{0}";
                    break;
                // An unknown type returns "", which consumes the placeholder, so the value step
                // adds only the closing " )".
                default:
                    break;
            }
            return condition;
        }
        
    }
}
