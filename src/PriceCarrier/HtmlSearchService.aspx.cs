/*
 * Answers a paged grid request for FCL price rows from eb_pricequery and writes the result to the
 * response as JSON. Page_Load reads paging, sorting and filter options from the query string into
 * fields. When page is above 0, it calls GetSearchSeaPrice, which first calls GetEBPriceQueryTotal
 * for the row count. Both methods parse the same filter string into AND clauses and call
 * ValidateSignIn to choose which LEVEL rows the caller may see. The JSON holds the rows plus page,
 * record, rows and total. Searches on route fields are also logged through T_ALL_DA.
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
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace CalbeRo.PriceCarrier
{
    public partial class HtmlSearchService : System.Web.UI.Page
    {
        /// <summary>
        /// SQL date clause appended to every count and data query. Page_Load sets it before any
        /// query is built, so rows whose VALIDDATE day is earlier than today are left out.
        /// </summary>
        public string strSelDate = "";

        /// <summary>
        /// One-based page number from the query string. While it stays 0, Page_Load writes no
        /// search response at all.
        /// </summary>
        private int iPage;
        /// <summary>
        /// Page size. When 0, GetSearchSeaPrice skips TOP paging and returns every matching row,
        /// and total pages is reported as 0.
        /// </summary>
        private int iRows;
        /// <summary>
        /// ORDER BY column, pasted straight into the SQL text. Page_Load limits it to letters,
        /// digits, underscores and square brackets.
        /// </summary>
        private string strSidx;
        private string strSord;
        /// <summary>
        /// Raw filter text such as {"lane":"X","carr":"Y"}, with single quotes already doubled.
        /// Both query methods parse it independently.
        /// </summary>
        private string strSearchString;
        private string strUserName;
        private string strPassWord;
        private string strHandle;
        /// <summary>
        /// Taken from the searchField parameter. It keys the login-status lookup and the
        /// info_client GID lookup.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Extra SQL fragment: " and 1&gt;2" when searchOper is 0, otherwise empty. If the
        /// parameter is absent it stays null, which concatenates as nothing.
        /// </summary>
        private string strSearchOper;

        /// <summary>
        /// Set as a side effect of parsing a companyid filter, in both the count and the data
        /// method. It is passed on to the search log.
        /// </summary>
        public string strCompanyID = "";


        /// <summary>
        /// Fills the fields from the query string, then responds only when page is above 0. The
        /// username and password values are read only after that response has been written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["page"] != null)
            {
                // int.Parse throws on a non-numeric page value, so a bad parameter fails the
                // request before any query runs.
                iPage = int.Parse(Request.QueryString["page"].ToString());
            }
            else
            {
                iPage = 0;
            }

            if (Request.QueryString["rows"] != null)
            {
                iRows = int.Parse(Request.QueryString["rows"].ToString());
            }
            else
            {
                iRows = 0;
            }

            if (Request.QueryString["sidx"] != null)
            {
                strSidx = Request.QueryString["sidx"].ToString();
                // Any value with other characters, such as a space or a quote, is replaced by GID.
                // Only a bare column name or a [bracketed] one reaches ORDER BY.
                if (!Regex.IsMatch(strSidx, @"^[A-Za-z0-9_\[\]]+$"))
                {
                    strSidx = "GID";
                }
            }
            if (Request.QueryString["sord"] != null)
            {
                strSord = Request.QueryString["sord"].ToString();
                // Only "desc", compared after trimming and ignoring case, is kept, and it is kept
                // as originally sent. Everything else, including an empty value, becomes "asc".
                if (!strSord.Trim().ToLower().Equals("desc"))
                {
                    strSord = "asc";
                }
            }
            if (Request.QueryString["searchField"] != null)
            {
                // Doubling single quotes keeps a quote in the ID inside the '...' literal used for
                // the info_client lookup.
                strUserID = Request.QueryString["searchField"].ToString().Trim().Replace("'", "''");
            }


            if (Request.QueryString["searchString"] != null)
            {
                UnicodeEncoding uni = new UnicodeEncoding();
                strSearchString = uni.GetString(uni.GetBytes(Regex.Unescape(Request.QueryString["searchString"].ToString()))).Replace("'", "''");   
            }
            if (Request.QueryString["searchOper"] != null)
            {
                strSearchOper = Request.QueryString["searchOper"].ToString();
                if (strSearchOper.Trim().Equals("0"))
                {
                    // Forces an always-false condition, so the count is 0 and the grid is empty.
                    // The paging JSON is still produced for the grid control.
                    strSearchOper = " and 1>2"; //为保证分页控件，这时不显示任何数据
                }
                else
                {
                    strSearchOper = "";
                }
            }

            // Style 20 gives yyyy-mm-dd text, and char(10) keeps only the date. The string
            // comparison therefore orders by day, and a VALIDDATE of today still matches.
            strSelDate = " and convert(char(10),VALIDDATE,20)>=convert(char(10),getdate(),20) ";

            //大于0表示搜索
            if (iPage > 0)
            {
                // The search runs here, before username and password are read, so those values
                // never affect the query.
                Response.Write(GetSearchSeaPrice());
            }

            if (Request.QueryString["username"] != null)
            {
                strUserName = Request.QueryString["username"].ToString().Trim();
            }
            if (Request.QueryString["password"] != null)
            {
                strPassWord = Request.QueryString["password"].ToString().Trim();
            }

            if (strHandle != null)
            {
                if (strUserName != null && strPassWord != null)
                {
                }
            }
        }

        /// <summary>
        /// Returns true only when a login record exists for the strUserID field and has not
        /// expired. The parameter itself is not read. On success it calls
        /// UpdateLoginStatusForReSign, and because both query methods call this, a valid session is
        /// updated twice per request. Example: sign-in 10:00 with 30 minutes expires at 10:30, so a
        /// server time of 10:20 gives true. At 10:30, CompareTo returns 0 and the result is false.
        /// </summary>
        private bool ValidateSignIn(string strTempUserID)
        {
            bool bRet = false;
            UserLoginStatusDA aDA = new UserLoginStatusDA();
            UserLoginStatusEntity aModel = new UserLoginStatusEntity();
            aModel = aDA.GetLoginStatusByUserID(strUserID);
            // A null GID means no login-status row was found, so the caller is treated as not
            // signed in.
            if (aModel.GID != null)
            {
                DateTime signinTime = aModel.SignInTime;
                DateTime serverTime = aModel.ServerDateTime;
                // ExpiresMinutes goes through ToString and double.Parse, so any value whose text
                // parses as a number is accepted.
                double expiresMin = double.Parse(aModel.ExpiresMinutes.ToString());
                if (signinTime.AddMinutes(expiresMin).CompareTo(serverTime) <= 0)
                {
                    bRet = false;
                }
                else
                {
                    //更新为重新登录
                    aDA.UpdateLoginStatusForReSign(aModel);
                    bRet = true;
                }
            }
            else
            {
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Counts matching FCL rows for the total and page figures. It builds the same filter
        /// clauses as GetSearchSeaPrice but has no ORDER BY or paging. Callers that are not signed
        /// in are limited to LEVEL='1'. Signed-in callers get no LEVEL clause here, while the data
        /// query adds the client's own level.
        /// </summary>
        private int GetEBPriceQueryTotal()
        {
            EBPricequeryDA aDA = new EBPricequeryDA();
            string strSQL = "";

            strSQL = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='FCL' " + strSelDate + strSearchOper;

            string strJqWhere = "";
            // Replaces the whole statement rather than appending to it, so the LEVEL='1' limit is
            // placed before the date and operator clauses.
            if (!ValidateSignIn(strUserID))
            {
                strSQL = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='FCL' and LEVEL='1' " + strSelDate + strSearchOper;
            }
            {
                if (strSearchString != null)
                {
                    if (!strSearchString.Trim().Equals(""))
                    {
                        string gs = strSearchString;
                        // Braces and brackets are removed so that a JSON-like object or array
                        // becomes plain "key":"value" pieces separated by commas.
                        gs = gs.Replace("{", "");
                        gs = gs.Replace("}", "");
                        gs = gs.Replace("[", "");
                        gs = gs.Replace("]", "");
                        // A value holding one comma gets split in two. The loop below rejoins such
                        // a piece with the next piece when that next piece has no colon.
                        string[] strs = gs.Split(',');

                        for (int i = 0; i < strs.Length; i++)
                        {
                            if (i != strs.Length - 1)
                            {
                                // When the next piece has no colon, it is the tail of the current
                                // value. Example: "lane":"A,B" splits into "lane":"A and B";
                                // rejoining gives "lane":"A,B", and the value becomes A,B.
                                if (strs[i + 1].IndexOf(":") < 0)
                                {
                                    string[] strSecond = (strs[i] + "," + strs[i + 1]).Split(':');
                                    // Empty values, after quotes are removed, add no condition. An
                                    // empty field in the form therefore does not filter.
                                    if (!strSecond[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        switch (strSecond[0].Replace("\"", ""))
                                        {
                                            // "##" in a value stands for a comma, so a value sent
                                            // as A##B filters on A,B. The company ID is also
                                            // stored in the field for logging.
                                            case "companyid": strCompanyID = strSecond[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                                strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                                break;
                                            case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // This is the normal case, where the piece holds a whole
                                    // "key":"value" pair. The Length check skips a piece with no
                                    // colon, such as the already-joined tail of a previous value.
                                    string[] strSecond = strs[i].Split(':');
                                    if (strSecond.Length > 1 && !strSecond[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        switch (strSecond[0].Replace("\"", ""))
                                        {
                                            case "companyid": strCompanyID = strSecond[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                                strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                                break;
                                            case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The last piece has no following piece to join. It is used only
                                // if a colon appears after its first character; a leftover value
                                // tail is skipped.
                                if (strs[i].IndexOf(":") > 0)
                                {
                                    string[] strThird = strs[i].Split(':');
                                    if (!strThird[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        // Unknown keys match no case and are ignored. Only
                                        // companyid, lane, carr, dis, load and des become
                                        // conditions.
                                        switch (strThird[0].Replace("\"", ""))
                                        {
                                            case "companyid": strCompanyID = strThird[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                                strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                                break;
                                            case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strThird[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strThird[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strThird[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strThird[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                            case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strThird[1].Replace("\"", "").Replace("##", ","));
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        // The filter clauses go after the date and operator clauses. This works
                        // because every clause starts with AND.
                        strSQL = strSQL + strJqWhere;
                    }
                }
            }

            // Reads the single COUNT(*) cell of the first table returned by GetExcuteSql.
            int iCount = int.Parse(aDA.GetExcuteSql(strSQL).Tables[0].Rows[0][0].ToString());
            return iCount;
        }

        /// <summary>
        /// Builds and runs the page query, then formats the rows as the JSON grid payload. The
        /// count comes first from GetEBPriceQueryTotal. The filter string is parsed again here, and
        /// the five route values are also kept so the search can be logged.
        /// </summary>
        private string GetSearchSeaPrice()
        {
            EBPricequeryDA aDA = new EBPricequeryDA();
            DataTable dtData;

            int iRecordCount = GetEBPriceQueryTotal();

            string strSQL = "";
            string strJqWhere = "";
            int iTotalPage = 0;

            // These hold the decoded route filter values. A non-empty one later triggers the
            // search log.
            string strlane = "";
            string strcarr = "";
            string strdis = "";
            string strload = "";
            string strdes = "";

            if (strSearchString != null)
            {
                if (!strSearchString.Trim().Equals(""))
                {
                    string gs = strSearchString;
                    gs = gs.Replace("{", "");
                    gs = gs.Replace("}", "");
                    gs = gs.Replace("[", "");
                    gs = gs.Replace("]", "");
                    string[] strs = gs.Split(',');


                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (i != strs.Length - 1)
                        {
                            if (strs[i + 1].IndexOf(":") < 0)
                            {
                                // Same rejoining rule as in the count method: one comma inside a
                                // value is restored by joining with the next colon-less piece.
                                string[] strSecond = (strs[i] + "," + strs[i + 1]).Split(':');
                                if (!strSecond[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strSecond[0].Replace("\"", ""))
                                    {
                                        // Besides adding the condition, each route case keeps its
                                        // decoded value in a local variable for the search log.
                                        // The companyid case updates strCompanyID instead.
                                        case "companyid": strCompanyID = strSecond[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                            strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                            break;
                                        case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strlane = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strcarr = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strdis = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strload = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strdes = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                string[] strSecond = strs[i].Split(':');
                                if (strSecond.Length > 1 && !strSecond[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strSecond[0].Replace("\"", ""))
                                    {
                                        case "companyid": strCompanyID = strSecond[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                            strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                            break;
                                        case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strlane = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strcarr = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strdis = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strload = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strSecond[1].Replace("\"", "").Replace("##", ","));
                                            strdes = strSecond[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (strs[i].IndexOf(":") > 0)
                            {
                                // The last piece is parsed on its own and used only when it
                                // contains a colon after its first character.
                                string[] strThree = strs[i].Split(':');
                                if (!strThree[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strThree[0].Replace("\"", ""))
                                    {
                                        case "companyid": strCompanyID = strThree[1].Replace("\"", "").Replace("##", ","); // 修改被逗号分割后导致连接字符串错误的问题
                                            strJqWhere += string.Format(" AND CORPID= '{0}' ", strCompanyID.Trim());
                                            break;
                                        case "lane": strJqWhere += string.Format(" AND LANE = '{0}' ", strThree[1].Replace("\"", "").Replace("##", ","));
                                            strlane = strThree[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "carr": strJqWhere += string.Format(" AND CARRIER = '{0}' ", strThree[1].Replace("\"", "").Replace("##", ","));
                                            strcarr = strThree[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "dis": strJqWhere += string.Format(" AND PORTDISCHARGE = '{0}' ", strThree[1].Replace("\"", "").Replace("##", ","));
                                            strdis = strThree[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load": strJqWhere += string.Format(" AND PODLOAD = '{0}'", strThree[1].Replace("\"", "").Replace("##", ","));
                                            strload = strThree[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "des": strJqWhere += string.Format(" AND DESTINATION = '{0}' ", strThree[1].Replace("\"", "").Replace("##", ","));
                                            strdes = strThree[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (iRecordCount > 0 && iRows > 0)
            {
                // Ceiling division. Example: 25 records and 10 rows give 25 % 10 = 5, which is
                // above 0, so 2 + 1 = 3 pages. Exactly 20 records give 2.
                iTotalPage = iRecordCount % iRows > 0 ? iRecordCount / iRows + 1 : iRecordCount / iRows;
            }
            else
            {
                iTotalPage = 0;
            }



            // These two strings are assigned again, with the roles swapped, in every branch for
            // pages after the first. Only page 1 uses strTopRows as it is set here.
            string strTopRows = "top " + iRows.ToString();
            string strNotInRows = "top " + (iRows * (iPage - 1)).ToString();


            // Callers that are not signed in see only LEVEL='1' rows. Signed-in callers get the
            // level stored for their client record.
            if (!ValidateSignIn(strUserID))
            {
                if (iPage > 0 && iRows > 0)
                {
                    // Page 1 is a plain TOP n over the filtered, sorted rows.
                    if (iPage == 1)
                    {
                        strSQL = string.Format(" SELECT {0} GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery WHERE TYPE='FCL' and LEVEL='1' " + strSelDate + strJqWhere + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ", strTopRows);
                    }
                    else
                    {
                        // Paging without row numbers works as follows. The inner query takes the
                        // GIDs of all rows on earlier pages in the same sort order, and the outer
                        // query takes the next TOP rows not among them. Example: page 3 with 10
                        // rows excludes the first 20 GIDs and returns the next 10. {0} is the page
                        // size and {1} the skip count.
                        strTopRows = "top " + (iRows * (iPage - 1)).ToString();
                        strNotInRows = "top " + iRows.ToString();
                        strSQL = string.Format(" SELECT {0} GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery WHERE GID NOT IN (SELECT {1} GID FROM eb_pricequery  WHERE TYPE='FCL' and LEVEL='1' " + strSelDate + strJqWhere + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ) and LEVEL='1' and TYPE='FCL' " + strSelDate + strJqWhere + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ", strNotInRows, strTopRows);
                    }
                }
                else
                {
                    // Reached when rows is 0, since page is always above 0 here. All matching rows
                    // are returned in one response.
                    strSQL = string.Format(" SELECT GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery  WHERE TYPE='FCL' and LEVEL='1' " + strSelDate + strJqWhere + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ");
                }
            }
            else
            {
                T_ALL_DA aLDA = new T_ALL_DA();
                string sLevel = "";
                // Reads the client's LEVEL from an active (ISSTOP=0) info_client row whose GID is
                // the user ID.
                sLevel = aLDA.GetStrSQL("LEVEL", "select LEVEL FROM info_client where GID='" + strUserID.Trim() + "' and ISSTOP=0");

                // The level is wrapped into an AND clause whatever GetStrSQL returned.
                sLevel = " and LEVEL='" + sLevel + "'";

                // For this one fixed user GID, the LEVEL clause is dropped, so every level is
                // returned.
                if (strUserID.Trim().Equals("1BEC90E1-9780-472F-90C2-0C6390C044A4"))
                {
                    sLevel = "";
                }


                if (iPage > 0 && iRows > 0)
                {
                    if (iPage == 1)
                    {
                        strSQL = string.Format(" SELECT {0} GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery WHERE TYPE='FCL' " + strSelDate + sLevel + strJqWhere + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ", strTopRows);
                    }
                    else
                    {
                        strTopRows = "top " + (iRows * (iPage - 1)).ToString();
                        strNotInRows = "top " + iRows.ToString();
                        // Same NOT IN paging as the branch for callers who are not signed in. The
                        // LEVEL clause is sLevel, and it appears in both the inner and the outer
                        // query so that both page over the same row set.
                        strSQL = string.Format(" SELECT {0} GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery WHERE GID NOT IN (SELECT {1} GID FROM eb_pricequery  WHERE TYPE='FCL' " + strSelDate + sLevel + strJqWhere + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ) and TYPE='FCL' " + strSelDate + sLevel + strJqWhere + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ", strNotInRows, strTopRows);
                    }
                }
                else
                {
                    strSQL = string.Format(" SELECT GID,LANE,PORTDISCHARGE,DESTINATION,PIRICEVIAPORT,CARRIER,[20GP] as D_20GP,[20RS] as D_20RS,[40GP] as D_40GP,[40HQ] as D_40HQ,[40RH] as D_40RH,[40NOR] as D_40NOR,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,CARRIERLANE,OWS,convert(char(10),EFFECTIVEDATE,20) AS EFFECTIVEDATE,convert(char(10),VALIDDATE,20) AS VALIDDATE,REMARK,COMMODITY FROM eb_pricequery  WHERE TYPE='FCL' " + strSelDate + sLevel + strJqWhere + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ");
                }
            }

            dtData = aDA.GetExcuteSql(strSQL).Tables[0];

            StringBuilder strb = new StringBuilder();
            strb.Append("{");
            strb.Append("\"griddatas\":[");
            // Each row becomes an object. Its "id" is the first column (GID), and the other
            // columns are keyed by lower-cased column name, for example
            // {"id":"...","lane":"...","d_20gp":"..."}. All values are emitted as strings.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                strb.Append("{\"id\":\"" + dtData.Rows[i][0].ToString() + "\",");

                for (int j = 1; j < dtData.Columns.Count; j++)
                {
                    string test = dtData.Rows[i][j].ToString();
                    // Backslashes are escaped before quotes so the backslash added for a quote is
                    // not doubled. Line breaks become two spaces, so each value stays a valid
                    // one-line JSON string.
                    test = test.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    test = test.Replace("\r\n", "  ");
                    test = test.Replace("\n", "  ");

                    // The comma is left off after the last column and the last row to keep the
                    // JSON well formed. With zero rows, griddatas is [].
                    if (j == dtData.Columns.Count - 1)
                    {
                        strb.Append("\"" + dtData.Columns[j].ColumnName.ToString().ToLower() + "\":\"" + test + "\"");
                    }
                    else
                    {
                        strb.Append("\"" + dtData.Columns[j].ColumnName.ToString().ToLower() + "\":\"" + test + "\",");
                    }
                }

                if (i == dtData.Rows.Count - 1)
                {
                    strb.Append("}");
                }
                else
                {
                    strb.Append("},");
                }
            }
            strb.Append("],");
            // Paging metadata for the grid: the requested page, the total matching records, the
            // page size and the total pages.
            strb.Append("\"page\": " + iPage + ",");
            strb.Append("\"record\":" + iRecordCount + ",");
            strb.Append("\"rows\": " + iRows + ",");
            strb.Append("\"total\":" + iTotalPage);
            strb.Append("}");

            // Quoted, comma-separated log values in the order load, des, carr, lane, dis, followed
            // by the fixed type 'FCL'. Unused filters appear as ''.
            string strTemp = "'" + strload + "','" + strdes + "','" + strcarr + "','" + strlane + "','" + strdis + "','FCL'";

            // A search is logged only if at least one route filter was given. A companyid-only
            // search is not logged.
            if (strlane != "" || strcarr != "" || strdis != "" || strload != "" || strdes != "")
            {
                T_ALL_DA mAllDA = new T_ALL_DA();
                bool bTemp = mAllDA.GetEBPricequeryListLOG(strTemp, strUserID, strCompanyID.Trim());
            }


            return strb.ToString();
        }
    }
}
