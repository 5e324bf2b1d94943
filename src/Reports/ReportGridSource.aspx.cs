/*
 * Serves report grid data. Page_Load reads the user from session and the handle, paging, sort and
 * filter values from the query string, then writes one result chosen by the handle: row data for
 * the list or total grid, or a row count. Filters come from one of two places. The first is a
 * condition string stored in session under the name given by searchcachename, which is turned into
 * SQL through GetSearchConditionPart, GetEqual, GetEqualValueType and GetOption. The second is the
 * search parameter with its fixed keys. Every handler reads fields that only Page_Load fills, so
 * they run after all request values are parsed.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using System.Data.SqlClient;


using CalbeRo.EntityDA;
using CalbeRo.Authority;
using System.Text.RegularExpressions;

namespace CalbeRo.Reports
{
    public partial class ReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Lower-cased, trimmed handle value. Page_Load compares it with three fixed names to pick
        /// the response, and any other value writes nothing.
        /// </summary>
        private string strHandle;               //操作标志
        /// <summary>
        /// Trimmed session user ID, passed to UserAuthorityManage and GetVisibleRangeSql. It stays
        /// null when the session has no USERID.
        /// </summary>
        private string strUserID;               //用户ID
        /// <summary>
        /// Session company, passed to GetVisibleRangeSql together with the display name and
        /// department below. Each stays null when its session key is absent.
        /// </summary>
        private string strCompanyID;            //操作公司
        private string strShowName;             //显示姓名
        private string strDeptName;             //部门门门名称
        /// <summary>
        /// Upper-cased sort column. Page_Load sets it back to null unless it is made only of word
        /// characters, so only such a name reaches an ORDER BY.
        /// </summary>
        private string strSortName;             //排序字段
        /// <summary>
        /// Holds ASC, DESC or empty. DES is widened to DESC, and any other value becomes empty, so
        /// the ORDER BY carries the column alone and SQL sorts it ascending.
        /// </summary>
        private string strSortIndex;            //升序与降序
        /// <summary>
        /// Name of the session entry that holds the structured condition string. When it is set,
        /// the list and count handlers use it instead of strSearch.
        /// </summary>
        private string strSearchCacheName;      //查询语句名称
        /// <summary>
        /// Unescaped search parameter with fixed keys such as btime, etime, cus and no. It is only
        /// read when no cache name was given.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// One-based page number. Zero means it was not sent, and together with iShowPage it
        /// switches paging on or off.
        /// </summary>
        private int iCurrentPage;               //当前显示页
        /// <summary>
        /// Rows per page. Zero means it was not sent, which makes the list handler return every
        /// matching row.
        /// </summary>
        private int iShowPage;                  //显示的数量
        /// <summary>
        /// Raw oplb query value, kept exactly as sent; it defaults to an empty string.
        /// </summary>
        private string stroplb = "";

        /// <summary>
        /// Each value is read only when present, so absent ones leave their field null, or zero for
        /// the page numbers. A non-numeric cur_page or show_page makes int.Parse throw before any
        /// handler runs.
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
                // Lower-casing here lets the handle be compared in any letter case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["oplb"] != null)
            {
                this.stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding uni = new System.Text.UnicodeEncoding();
                strSearch = uni.GetString(uni.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            /*获取当前显示页码*/
            iCurrentPage = Request.QueryString["cur_page"] != null ? int.Parse(Request.QueryString["cur_page"].ToString().Trim()) : 0;
            /*获取显示分页数量*/
            iShowPage = Request.QueryString["show_page"] != null ? int.Parse(Request.QueryString["show_page"].ToString().Trim()) : 0;
            /*排序列名*/
            if (Request.QueryString["sort"] != null)
            {
                // The value is upper-cased before the check. The pattern allows only letters,
                // digits and underscore, so ETD passes while "ETD DESC" or "A,B" becomes null and
                // the handler falls back to its default order.
                strSortName = Request.QueryString["sort"].ToString().Trim().ToUpper();
                if (!Regex.IsMatch(strSortName, @"^\w+$"))
                    strSortName = null;
            }
            /*升序with降序*/
            if (Request.QueryString["sortindex"] != null)
            {
                strSortIndex = Request.QueryString["sortindex"].ToString().Trim().ToUpper();
                // DES is accepted as a short form of DESC. After this, any value other than empty,
                // ASC or DESC is replaced by empty; for example "down" becomes "" and the column
                // sorts ascending.
                if (strSortIndex.Equals("DES"))
                    strSortIndex = "DESC";
                if (strSortIndex != "" && strSortIndex != "ASC" && strSortIndex != "DESC")
                    strSortIndex = "";
            }

            /*查询语句缓存名称*/
            if (Request.QueryString["searchcachename"] != null)
            {
                // Kept as sent. The handlers index Session with this name and call ToString on the
                // result, so the named session entry must exist or a NullReferenceException
                // follows.
                strSearchCacheName = Request.QueryString["searchcachename"].ToString();
            }

            // A request without a handle writes nothing, and so does a handle that matches none of
            // the three names.
            if (strHandle != null)
            {
                if (strHandle == "multiplebusiness")
                {
                    // Writes the paged row data as a JavaScript object literal.
                    Response.Write(GetMultipleBusinessReportList());
                }
                else if (strHandle == "multiplebusinesspage")
                {
                    // GetMultipleBusinessReportPage returns an int, so Response.Write outputs its
                    // decimal text, for example 57.
                    Response.Write(GetMultipleBusinessReportPage());
                }
                else if (strHandle == "opseaemultipletotal")
                {
                    // Writes the total rows built through ReportDA, filtered by both the user's
                    // visible range and the cached condition.
                    Response.Write(GetMultipleBusinessTotalList());
                }
            }
        }

        /// <summary>
        /// 获得综合业务总量合计
        /// </summary>
        /// <returns></returns>
        private String GetMultipleBusinessTotalList()
        {
            // Builds a filter only from the session condition cache and adds the user's
            // visible-range SQL to it. It then asks ReportDA for the MULTIPLEBUSINESSTOTAL table
            // and formats the rows. The search parameter is not read here.
            CalbeRo.EntityDA.ReportDA reporDA = new ReportDA();
            DataTable dt = new DataTable();
            string strSearchCondition = "";             //查询条件
            string strCondition = "";                   //查询缓存
            string strOrderBy = "";                     //查询排序

            #region 查询缓存
            // Without searchcachename, strSearchCondition stays empty and only the authority text
            // filters the result.
            if (strSearchCacheName != null)
            {
                // The cached text is a bracketed list of "key":"value" pairs. The entry named by
                // the query must be present in Session.
                strCondition = Session[strSearchCacheName].ToString();

                string tempStr = strCondition;
                // Braces and brackets are stripped so the stored object becomes flat key:value
                // pairs. Removing braces also stops the later string.Format calls from meeting
                // literal braces in earlier text.
                tempStr = tempStr.Replace("{", "");
                tempStr = tempStr.Replace("}", "");
                tempStr = tempStr.Replace("[", "");
                tempStr = tempStr.Replace("]", "");


                // Each piece is one key:value pair. A value containing a comma is split into
                // separate pieces, and a value containing a colon keeps only the text before its
                // first colon.
                string[] tempArr = tempStr.Split(',');
                // Records every option value in the order it appears. GetOption reads the last
                // entry to decide whether to bracket the text that came before.
                ArrayList optionArr = new ArrayList();
                for (int i = 0; i < tempArr.Length; i++)
                {
                    string tempCondition = tempArr[i];
                    // GetSearchConditionPart rejects field names that are not word characters and
                    // doubles single quotes in value pieces before the switch uses them.
                    string[] tempConditionArr = GetSearchConditionPart(tempCondition.Split(':'));

                    // Pairs must arrive as search, equal, type and value for each group n, with
                    // optionN between groups, because each step formats the text left by the step
                    // before. Example: search1 name, equal1 =, type1 str and value1 abc give (
                    // NAME  = 'abc'  ).
                    switch (tempConditionArr[0].Replace("\"", ""))
                    {
                        // Opens a group with the upper-cased field name, which has already been
                        // checked to be word characters.
                        case "search1":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        // Appends the operator from GetEqual, with a {0} placeholder for the
                        // value. The null and notnull operators add no placeholder.
                        case "equal1":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        // Formats the whole text so far, replacing {0} with the quoted placeholder
                        // '{0}'. The inner {0} survives, ready for the value step.
                        case "type1":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        // Fills the placeholder with the value, whose quotes were already doubled,
                        // and closes the group. After null or notnull there is no placeholder, so
                        // only the closing bracket is added.
                        case "value1":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        // Replaces the text with GetOption's result, which appends AND or OR and
                        // may bracket all earlier groups.
                        case "option2":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        // Groups 2 to 6 repeat the group 1 steps; only the number in each key
                        // differs.
                        case "search2":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal2":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type2":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value2":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option3":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search3":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());

                            break;
                        case "equal3":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());

                            break;
                        case "type3":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value3":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option4":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search4":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal4":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type4":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value4":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option5":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search5":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal5":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type5":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value5":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option6":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search6":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal6":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type6":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value6":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                    }

                }
                // The leading AND lets the condition follow the authority text directly. An empty
                // cache string would leave only " AND " with nothing after it.
                strSearchCondition = " AND " + strSearchCondition + " ";

            }


            #endregion

            string strAuthority = "";
            // Visible-range SQL comes from UserAuthorityManage for the order-management module.
            // When the user's operate type is NULL, strAuthority stays empty and
            // strSearchCondition is passed alone.
            UserAuthorityManage uam = new UserAuthorityManage(strUserID, "modOrderManagement");
            if (uam.OperateType != AuthorityType.NULL)
            {
                strAuthority = uam.GetVisibleRangeSql(
                    uam.VisibleType, ModuleType.OPSEAELIST, strShowName, strCompanyID,
                    strDeptName, strUserID);
            }

            //排序
            if (strSortName != null && strSortIndex != null)
            {
                // Both sort parts have already been limited by Page_Load, to a word-character name
                // and to ASC, DESC or empty.
                strOrderBy = string.Format(" ORDER BY {0} {1}", strSortName, strSortIndex);
            }
            else
            {
                // Without both sort values, the ORDER BY text carries no column and goes to
                // GetDataTableSourceByCondtion as it stands.
                strOrderBy = string.Format(" ORDER BY {0} {1}", "", "");
            }

            // The authority text and the filter are joined with no separator, so the filter's
            // leading " AND " does the joining.
            dt = reporDA.GetDataTableSourceByCondtion(ReportType.MULTIPLEBUSINESSTOTAL, strAuthority + strSearchCondition, strOrderBy);


            //以JSON格式返回数据
            StringBuilder retJSON = new StringBuilder(); //返回数据的JSON
            // Keys such as rows, id and data are written unquoted, so the result is a JavaScript
            // object literal rather than strict JSON. An empty table gives {rows:[]}.
            retJSON.Append("{");
            retJSON.Append("rows:[");

            // Column 0 becomes the row id and columns 1 onward become data entries. All are
            // written as quoted strings through ToString, so a DBNull cell becomes an empty
            // string.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //操作列
                retJSON.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                retJSON.Append("data:[");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // The last column has no trailing comma, so each data array stays well formed.
                    if (j == dt.Columns.Count - 1)
                    {
                        retJSON.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        retJSON.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                // Likewise, the last row has no trailing comma. For example, two rows give
                // {rows:[{...]},{...]}]}.
                if (i == dt.Rows.Count - 1)
                {
                    retJSON.Append("]}");
                }
                else
                {
                    retJSON.Append("]},");
                }
            }



            retJSON.Append("]");
            retJSON.Append("}");
            return retJSON.ToString();
        }

        /// <summary>
        /// Counts rows of VW_MultipleBusinessReport under the same cache or search filter that the
        /// list handler applies. It returns the number, and no sort or paging is involved.
        /// </summary>
        private int GetMultipleBusinessReportPage()
        {
            CalbeRo.EntityDA.SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
            // The always-true 1 > 0 clause gives every added filter something to follow with AND.
            string strPageSql = "SELECT COUNT(*) FROM VW_MultipleBusinessReport WHERE 1 > 0 ";
            string strConditionSql = "";
            int irow = 0;
            int total;
            string strCondition = "";


            #region 查询缓存
            // The cache is parsed exactly as in GetMultipleBusinessTotalList, and the text is
            // collected in strConditionSql.
            if (strSearchCacheName != null)
            {
                strCondition = Session[strSearchCacheName].ToString();

                string tempStr = strCondition;
                tempStr = tempStr.Replace("{", "");
                tempStr = tempStr.Replace("}", "");
                tempStr = tempStr.Replace("[", "");
                tempStr = tempStr.Replace("]", "");


                string[] tempArr = tempStr.Split(',');
                ArrayList optionArr = new ArrayList();
                for (int i = 0; i < tempArr.Length; i++)
                {
                    string tempCondition = tempArr[i];
                    string[] tempConditionArr = GetSearchConditionPart(tempCondition.Split(':'));

                    switch (tempConditionArr[0].Replace("\"", ""))
                    {
                        case "search1":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal1":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type1":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value1":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option2":
                            strConditionSql = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strConditionSql);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search2":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal2":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type2":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value2":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option3":
                            strConditionSql = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strConditionSql);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search3":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());

                            break;
                        case "equal3":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());

                            break;
                        case "type3":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value3":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option4":
                            strConditionSql = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strConditionSql);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search4":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal4":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type4":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value4":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option5":
                            strConditionSql = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strConditionSql);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search5":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal5":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type5":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value5":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option6":
                            strConditionSql = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strConditionSql);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search6":
                            strConditionSql += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal6":
                            strConditionSql += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type6":
                            strConditionSql = string.Format(strConditionSql, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value6":
                            strConditionSql = string.Format(strConditionSql, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                    }
                }
                // As in the total handler, the group text is prefixed with AND before being
                // appended to the count query.
                strConditionSql = " AND " + strConditionSql + " ";
                strPageSql += strConditionSql;
            }
            else if (strSearch != null)
            {
                // The search parameter is used only when no cache name was given, and an all-blank
                // value adds no filter.
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");

                    // Pieces are split on commas and colons, the same way as the cache.
                    string[] tempArr = strTemp.Split(',');
                    for (int i = 0; i < tempArr.Length; i++)
                    {
                        string tempCondition = tempArr[i];
                        // Each piece must contain a colon, or reading index 1 throws
                        // IndexOutOfRangeException.
                        string[] tempConditionArr = tempCondition.Split(':');
                        // Pieces with an empty value are skipped, so a form can send every key and
                        // only the filled ones filter.
                        if (!tempConditionArr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Each value has its double quotes removed and its single quotes
                            // doubled before it goes inside a quoted literal. For example, cus A'B
                            // gives CUSTOMERNAME LIKE '%A''B%'.
                            switch (tempConditionArr[0].Replace("\"", ""))
                            {
                                // btime and etime bound ETD inclusively, and the date text is
                                // passed to the database as written.
                                case "btime":
                                    strConditionSql += string.Format(" AND ETD >= '{0}' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strConditionSql += string.Format(" AND ETD <= '{0}' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    strConditionSql += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    // One value is matched against four number columns, because
                                    // the {0} is used four times.
                                    strConditionSql += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "op":
                                    strConditionSql += string.Format(" AND OP LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "vessel":
                                    strConditionSql += string.Format(" AND VESSEL LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "voyno":
                                    strConditionSql += string.Format(" AND VOYNO LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "bty":
                                    // A non-numeric bty value makes int.Parse throw here.
                                    irow = int.Parse(tempConditionArr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    strPageSql += strConditionSql;
                }
            }
            #endregion

            // GetExcuteSql returns a DataSet, and the count sits in the first cell of its first
            // table.
            total = int.Parse(seaExportInfoDA.GetExcuteSql(strPageSql).Tables[0].Rows[0][0].ToString());
            return total;
        }

        /// <summary>
        /// 获得综合报表列表
        /// </summary>
        /// <returns></returns>
        private string GetMultipleBusinessReportList()
        {
            // Builds the filter from the cache or the search parameter, picks the order and
            // paging, runs the query against VW_MultipleBusinessReport, swaps the status columns
            // for labels and formats the rows.
            CalbeRo.EntityDA.SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
            DataTable dt;
            string strSearchCondition = "";             //查询条件
            string strConditinCache = "";               //查询缓存内容

            int irow = 0;
            string strConditionSql = "";                //查询条件
            string strOrderBy = "";                     //查询排序
            string strPageSql = "";                     //分页查询SQL



            #region 查询缓存

            // The cache is parsed exactly as in GetMultipleBusinessTotalList, and the result goes
            // into strSearchCondition.
            if (strSearchCacheName != null)
            {
                strConditinCache = Session[strSearchCacheName].ToString();

                string tempStr = strConditinCache;
                tempStr = tempStr.Replace("{", "");
                tempStr = tempStr.Replace("}", "");
                tempStr = tempStr.Replace("[", "");
                tempStr = tempStr.Replace("]", "");


                string[] tempArr = tempStr.Split(',');
                ArrayList optionArr = new ArrayList();
                for (int i = 0; i < tempArr.Length; i++)
                {
                    string tempCondition = tempArr[i];
                    string[] tempConditionArr = GetSearchConditionPart(tempCondition.Split(':'));

                    switch (tempConditionArr[0].Replace("\"", ""))
                    {
                        case "search1":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal1":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type1":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value1":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option2":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search2":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal2":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type2":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value2":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option3":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search3":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());

                            break;
                        case "equal3":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());

                            break;
                        case "type3":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value3":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option4":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search4":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal4":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type4":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value4":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option5":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search5":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal5":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type5":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value5":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                        case "option6":
                            strSearchCondition = GetOption(tempConditionArr[1].Replace("\"", "").Trim(), optionArr, strSearchCondition);
                            //注意放在此处
                            optionArr.Add(tempConditionArr[1].Replace("\"", "").Trim());
                            break;
                        case "search6":
                            strSearchCondition += "( " +
                                string.Format(" {0} ", tempConditionArr[1].Replace("\"", "").Trim().ToUpper());
                            break;
                        case "equal6":
                            strSearchCondition += GetEqual(tempConditionArr[1].Replace("\"", "").Trim().ToLower());
                            break;
                        case "type6":
                            strSearchCondition = string.Format(strSearchCondition, GetEqualValueType(tempConditionArr[1].Replace("\"", "").Trim().ToLower()));
                            break;
                        case "value6":
                            strSearchCondition = string.Format(strSearchCondition, tempConditionArr[1].Replace("\"", "").Trim()) + " )";
                            break;
                    }
                }
                // The group text gets a leading AND so it can follow the 1>0 clause in the query.
                strSearchCondition = " AND " + strSearchCondition + " ";

            }
            else if (strSearch != null)
            {
                // Same keys and quoting as in the count handler, so the list and its count filter
                // alike. Here the clauses are appended to strSearchCondition.
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");

                    string[] tempArr = strTemp.Split(',');
                    for (int i = 0; i < tempArr.Length; i++)
                    {
                        string tempCondition = tempArr[i];
                        string[] tempConditionArr = tempCondition.Split(':');
                        if (!tempConditionArr[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (tempConditionArr[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strSearchCondition += string.Format(" AND ETD >= '{0}' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strSearchCondition += string.Format(" AND ETD <= '{0}' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "cus":
                                    strSearchCondition += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "no":
                                    strSearchCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "op":
                                    strSearchCondition += string.Format(" AND OP LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "vessel":
                                    strSearchCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "voyno":
                                    strSearchCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", tempConditionArr[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "bty":
                                    irow = int.Parse(tempConditionArr[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion



            //排序
            if (strSortName != null && strSortIndex != null)
            {
                strOrderBy = string.Format(" ORDER BY {0} {1}", strSortName, strSortIndex);
            }
            else
            {
                // With no valid sort pair, rows come newest ETD first.
                strOrderBy = string.Format(" ORDER BY {0} {1}", "ETD", "DESC");
            }

            #region 分页Sql

            // Paging applies only when both the page number and the page size are positive.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // For the first page, a plain TOP n is enough.
                    strPageSql = string.Format("SELECT {0}* FROM VW_MultipleBusinessReport where 1>0 {1}{2}{3}",
                        "top " + (iShowPage).ToString(), strConditionSql, strSearchCondition, strOrderBy);
                }
                else
                {
                    // For page p with size n, the inner query takes the first n*(p-1) BSNO values
                    // and the outer query takes the next n rows not among them. For example,
                    // show_page 20 and cur_page 3 exclude 40 keys and return rows 41 to 60.
                    string strTempCondition = "top " + (iShowPage * (iCurrentPage - 1));
                    string strOtherCondition = "top " + iShowPage;
                    // The same filter and order appear in both the inner and the outer query, so
                    // both see rows in the same sequence; BSNO must identify a row for the
                    // exclusion to skip whole pages.
                    strPageSql = string.Format("SELECT {0}* FROM VW_MultipleBusinessReport WHERE BSNO NOT IN " +
                        " (SELECT {1} BSNO FROM VW_MultipleBusinessReport " +
                        " WHERE 1>0 {2}{3}{4}) {5}{6}{7}",
                        strOtherCondition, strTempCondition, strConditionSql, strSearchCondition, strOrderBy,
                        strConditionSql, strSearchCondition, strOrderBy);
                }
            }
            else
            {
                // When paging is off, every matching row is returned in the chosen order.
                strPageSql = string.Format("SELECT * FROM VW_MultipleBusinessReport where 1>0 {0}{1}{2}",
                    strConditionSql, strSearchCondition, strOrderBy);
            }

            #endregion

            // The status columns are converted to label text before formatting, and the column
            // order is kept, so column 0 is still the id.
            dt = getStatusNameTable(seaExportInfoDA.GetExcuteSql(strPageSql).Tables[0]);


            //以JSON格式返回数据
            StringBuilder retJSON = new StringBuilder(); //返回数据的JSON
            retJSON.Append("{");
            retJSON.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //操作列
                retJSON.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                retJSON.Append("data:[");
                // A constant "0" is placed before the column values, so each data array holds one
                // more entry than the columns after the id. For example, columns BSNO, ETD and OP
                // give data:["0",ETD text,OP text].
                retJSON.Append("\"0\"" + ",");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        retJSON.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        retJSON.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == dt.Rows.Count - 1)
                {
                    retJSON.Append("]}");
                }
                else
                {
                    retJSON.Append("]},");
                }
            }



            retJSON.Append("]");
            retJSON.Append("}");
            return retJSON.ToString();
        }



        /// <summary>
        /// 获得查询语句的And Or
        /// </summary>
        /// <param name="tempOption"></param>
        /// <param name="tempList"></param>
        /// <param name="tempCondition"></param>
        /// <returns></returns>
        private string GetOption(string tempOption, ArrayList tempList, string tempCondition)
        {
            // Appends AND for option 1 or OR for option 2. When the previous recorded option
            // differs, it first brackets the earlier text so the new connector applies to all of
            // it. Example: A, option 2, B, option 1, C gives " (A OR B) AND C".
            string tempConditionStr = "";
            switch (tempOption)
            {
                case "1":
                    // With no earlier option, or the same one as before, no bracket is needed
                    // because the chain uses a single connector.
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "1")
                        {
                            tempConditionStr = " (" + tempCondition + ") AND ";
                        }
                        else
                        {
                            tempConditionStr = tempCondition + " AND ";
                        }
                    }
                    else
                    {
                        tempConditionStr = tempCondition + " AND ";
                    }
                    break;
                case "2":
                    // Mirrors option 1, with OR as the connector. For example, A, option 1, B,
                    // option 2, C gives " (A AND B) OR C".
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "2")
                        {
                            tempConditionStr = " (" + tempCondition + ") OR ";
                        }
                        else
                        {
                            tempConditionStr = tempCondition + " OR ";
                        }
                    }
                    else
                    {
                        tempConditionStr = tempCondition + " OR ";
                    }
                    break;
            }
            // Any option other than 1 or 2 returns an empty string, which replaces the caller's
            // condition and so discards the text built so far.
            return tempConditionStr;
        }


        private string GetEqual(string tempEqual)
        {
            // Maps an operator token to SQL text with a {0} placeholder for the value. An unknown
            // token returns empty, so nothing is appended and the type and value steps find no
            // placeholder.
            string retStr = "";
            switch (tempEqual)
            {
                case "=":
                    retStr = " = {0} ";
                    break;
                // The tokens &lt and &gt, written without a semicolon, stand for < and >. Likewise
                // &lt= and &gt= give <= and >=.
                case "&lt":
                    retStr = " < {0} ";
                    break;
                case "&gt":
                    retStr = " > {0} ";
                    break;
                // in maps to LIKE and notin to NOT LIKE, and no wildcard characters are added. The
                // value must therefore carry its own % to match partially.
                case "in":
                    retStr = " LIKE {0} ";
                    break;
                case "notin":
                    retStr = " NOT LIKE {0} ";
                    break;
                // null and notnull take no value. For example, search REMARK with equal null gives
                // (  REMARK  IS NULL  ) once the value step closes the group.
                case "null":
                    retStr = " IS NULL ";
                    break;
                case "notnull":
                    retStr = " IS NOT NULL ";
                    break;
                case "&gt=":
                    retStr = " >= {0} ";
                    break;
                case "&lt=":
                    retStr = " <= {0} ";
                    break;
            }
            return retStr;
        }


        private string GetEqualValueType(string typeName)
        {
            // Every known type yields the quoted placeholder '{0}', so numbers and booleans are
            // compared as quoted literals too. An unknown type returns empty, and the caller's
            // string.Format then replaces {0} with nothing. The value step is left with only the
            // bracket to add, giving (  X  =   ).
            string retStr = "";
            switch (typeName)
            {
                case "str":
                    retStr = "'{0}'";
                    break;
                case "sdate":
                    retStr = "'{0}'";
                    break;
                case "bool":
                    retStr = "'{0}'";
                    break;
                case "int":
                    retStr = "'{0}'";
                    break;
            }
            return retStr;
        }

        /// <summary>
        /// 检查查询字段名并转义查询值
        /// </summary>
        /// <param name="conditionPart"></param>
        /// <returns></returns>
        private string[] GetSearchConditionPart(string[] conditionPart)
        {
            // A piece without a colon comes back unchanged as a one-element array.
            if (conditionPart.Length > 1)
            {
                string key = conditionPart[0].Replace("\"", "");
                // Keys starting with search carry a field name that goes into SQL unquoted, so it
                // must consist of word characters.
                if (key.StartsWith("search"))
                {
                    string field = conditionPart[1].Replace("\"", "").Trim();
                    // The exception leaves Page_Load unhandled. For example, "NAME;" or "A B"
                    // fails the check while "CUSTOMERNAME" passes.
                    if (!Regex.IsMatch(field, @"^\w+$"))
                        throw new ArgumentException("Invalid search field.");
                }
                else if (key.StartsWith("value"))
                {
                    // Single quotes in value pieces are doubled, so it's becomes it''s inside the
                    // quoted placeholder. The caller's array is changed in place, and other keys
                    // pass through unchanged.
                    conditionPart[1] = conditionPart[1].Replace("'", "''");
                }
            }
            return conditionPart;
        }

        /// <summary>
        /// 获取锁定状态对应的文字
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the table row by row into a new one in which the BSSTATUS and FEESTATUS
            // columns are strings holding a label in place of the stored value.
            DataTable tempDataTable = tempTable;
            DataTable retDataTable = new DataTable();
            // inum marks whether the columns have been built yet. They are created while handling
            // the first row, so an empty input returns a table with no columns.
            int inum = 0;
            //动态构造表
            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (inum == 0)
                {
                    for (int j = 0; j < tempDataTable.Columns.Count; j++)
                    {
                        // Both status columns are made string columns because they will hold label
                        // text. All other columns keep their name, type and position.
                        if (tempDataTable.Columns[j].ColumnName.Equals("BSSTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempDataTable.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            retDataTable.Columns.Add(dc);
                        }
                        else if (tempDataTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempDataTable.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            retDataTable.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempDataTable.Columns[j].ColumnName;
                            dc.DataType = tempDataTable.Columns[j].DataType;
                            retDataTable.Columns.Add(dc);
                        }
                    }
                    inum = 1;
                }
                // Values are assigned by column name, which matches because the new columns copied
                // every source name.
                DataRow dr = retDataTable.NewRow();
                for (int k = 0; k < tempDataTable.Columns.Count; k++)
                {
                    if (tempDataTable.Columns[k].ColumnName.Equals("BSSTATUS"))
                    {
                        // A value counts as locked only when its trimmed, lower-cased text is
                        // "true". False, DBNull, which gives empty text, and anything else get the
                        // not-locked label.
                        int iNum = tempDataTable.Rows[i][k].ToString().Trim().ToLower().Equals("true") ? 1 : 0;
                        string strTemp = "";
                        switch (iNum)
                        {
                            case 0:
                                strTemp = "未锁定";
                                break;
                            case 1:
                                strTemp = "锁定";
                                break;
                        }
                        dr[tempDataTable.Columns[k].ColumnName] = strTemp;
                    }
                    else if (tempDataTable.Columns[k].ColumnName.Equals("FEESTATUS"))
                    {
                        // FEESTATUS follows the same true-to-locked rule as BSSTATUS.
                        int iNum = tempDataTable.Rows[i][k].ToString().Trim().ToLower().Equals("true") ? 1 : 0;
                        string strTemp = "";
                        switch (iNum)
                        {
                            case 0:
                                strTemp = "未锁定";
                                break;
                            case 1:
                                strTemp = "锁定";
                                break;
                        }
                        dr[tempDataTable.Columns[k].ColumnName] = strTemp;
                    }
                    else
                    {
                        // Other cells are copied as they are, including DBNull.
                        dr[tempDataTable.Columns[k].ColumnName] = tempDataTable.Rows[i][k];
                    }
                }
                retDataTable.Rows.Add(dr);
            }

            // The returned table has the same rows and order as the input, so paging and sort
            // results are unchanged.
            return retDataTable;
        }
    }
}
