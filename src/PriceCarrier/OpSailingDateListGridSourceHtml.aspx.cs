/*
 * Serves a JSON page of op_sailingdate rows with ISISSUE=1, giving GID as id plus title and the
 * first ten characters of BEGINTIME. Page_Load copies the query string into the private fields,
 * which are the only state the methods share, and must finish before GetSearchSeaPrice runs, since
 * both query builders read them. GetSearchSeaPrice first calls GetEBPriceQueryTotal for the
 * filtered row count, then turns the search text into AND conditions, builds a TOP-based paging
 * query, runs it through EBPricequeryDA and writes the rows and paging totals as one JSON object.
 * Both methods parse the search text by the same rules.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using System.Text;

using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateListGridSourceHtml : System.Web.UI.Page
    {
        /// <summary>
        /// One-based page number from "page"; 0 when the parameter is missing, and only a value
        /// above 0 makes Page_Load write any JSON.
        /// </summary>
        private int iPage;
        /// <summary>
        /// Page size from "rows"; 0 when missing, in which case the query has no TOP limit and the
        /// reported page count is 0.
        /// </summary>
        private int iRows;
        /// <summary>
        /// Sort column placed straight into every ORDER BY; Page_Load keeps it only when it looks
        /// like a plain identifier.
        /// </summary>
        private String strSidx;
        /// <summary>
        /// Sort direction; after Page_Load it holds either a value equal to desc once trimmed (any
        /// case) or asc.
        /// </summary>
        private String strSord;

        /// <summary>
        /// Search text after unescaping, with every single quote doubled; both query builders parse
        /// it into AND conditions.
        /// </summary>
        private String strSearchString;
        public string strCompanyID = "";
        private string strUserName;
        private string strPassWord;
        private string strHandle;
        /// <summary>
        /// Set from the searchField parameter; ValidateSignIn looks up login status by this field.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Either " and 1&gt;2" or empty, appended to the WHERE clause of both the count query and
        /// the page query.
        /// </summary>
        private string strSearchOper;





        /// <summary>
        /// Reads every paging, sort and search parameter before calling GetSearchSeaPrice, which
        /// depends on the fields set here; username and password are read after the response is
        /// written, so they never affect the JSON.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (null != Request.QueryString["handle"])
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (null != Request.QueryString["page"])
            {
                // int.Parse throws FormatException for a non-numeric page, failing the request; a
                // negative number is accepted and behaves like 0, so nothing is written.
                iPage = int.Parse(Request.QueryString["page"].ToString());
            }
            else
            {
                iPage = 0;
            }
            if (null != Request.QueryString["rows"])
            {
                iRows = int.Parse(Request.QueryString["rows"].ToString());
            }
            else
            {
                iRows = 0;
            }
            if (null != Request.QueryString["sidx"])
            {
                strSidx = Request.QueryString["sidx"].ToString();
                // Anything other than letters, digits and underscores not starting with a digit
                // falls back to GID: "title" is kept, while "title desc" or "1x" become GID.
                if (!System.Text.RegularExpressions.Regex.IsMatch(strSidx, "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    strSidx = "GID";
                }
            }

            if (null != Request.QueryString["sord"])
            {
                strSord = Request.QueryString["sord"].ToString();
                // The test ignores case and surrounding spaces, but the untrimmed value is kept,
                // so " DESC " stays as given; every other value, including an empty one, becomes
                // asc.
                if (!strSord.Trim().Equals("desc", StringComparison.OrdinalIgnoreCase))
                {
                    strSord = "asc";
                }
            }
            if (null != Request.QueryString["searchField"])
            {
                strUserID = Request.QueryString["searchField"].ToString().Trim();
            }
            if (null != Request.QueryString["searchString"])
            {
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
                strSearchString = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["searchString"].ToString()))).Replace("'", "''");
            }
            if (null != Request.QueryString["searchOper"])
            {
                strSearchOper = Request.QueryString["searchOper"].ToString();
                // "0" makes every WHERE clause false, so the count is 0 and griddatas is empty;
                // any other value adds nothing, and a missing parameter leaves the field null,
                // which string concatenation treats as empty.
                if (strSearchOper.Trim().Equals("0"))
                {
                    strSearchOper = " and 1>2";
                }
                else
                {
                    strSearchOper = "";
                }
            }
            // Without a positive page, this code writes no JSON at all.
            if (iPage > 0)
            {
                Response.Write(GetSearchSeaPrice());
            }

            if (null != Request.QueryString["username"])
            {
                strUserName = Request.QueryString["username"].ToString().Trim();
            }
            if (null != Request.QueryString["password"])
            {
                strPassWord = Request.QueryString["password"].ToString().Trim();
            }
            if (null != strHandle)
            {
                if (null != strUserName && null != strPassWord)
                {
                }
            }

        }
        /// <summary>
        /// Looks up the login status for the strUserID field and returns true only when a record
        /// with a non-null GID exists and SignInTime plus ExpiresMinutes is later than
        /// ServerDateTime; in that case it first passes the record to UpdateLoginStatusForReSign.
        /// </summary>
        private bool ValidateSignIn(string strTempUserID)
        {
            bool blnResult = false;
            UserLoginStatusDA ULSDA = new UserLoginStatusDA();
            UserLoginStatusEntity ULSE = new UserLoginStatusEntity();
            ULSE = ULSDA.GetLoginStatusByUserID(strUserID);

            if (!(null == (ULSE.GID)))
            {
                DateTime dblast = ULSE.SignInTime;
                DateTime dbnow = ULSE.ServerDateTime;
                // ExpiresMinutes goes through its string form so it can be parsed as a double for
                // AddMinutes.
                double iOffset = double.Parse(ULSE.ExpiresMinutes.ToString());
                // Example: a sign-in at 10:00 with 30 minutes gives 10:30; a server time of 10:20
                // is earlier, so the status is refreshed and true returned, while a server time of
                // exactly 10:30 compares as 0 and returns false.
                if (dblast.AddMinutes(iOffset).CompareTo(dbnow) > 0)
                {
                    ULSDA.UpdateLoginStatusForReSign(ULSE);
                    blnResult = true;
                }
                else
                {
                    blnResult = false;
                }
            }
            else
            {
                blnResult = false;
            }
            return blnResult;
        }
        /// <summary>
        /// Returns COUNT(*) of ISISSUE=1 rows under the same filter GetSearchSeaPrice builds; this
        /// parser must stay identical to that one, or "record" and "total" will not match the rows
        /// returned.
        /// </summary>
        private int GetEBPriceQueryTotal()
        {
            EBPricequeryDA EBDA = new EBPricequeryDA();
            String strSql = "SELECT COUNT(*) FROM op_sailingdate WHERE ISISSUE=1 " + strSearchOper;
            String strEKeyPortDischarge = "";
            // Null or blank search text leaves only the ISISSUE and strSearchOper conditions.
            if (null != strSearchString)
            {
                if (!strSearchString.Trim().Equals(""))
                {
                    // Braces and brackets are stripped and the rest is split on commas, so a value
                    // that itself holds a comma arrives split across two segments.
                    string strTempJson = strSearchString;
                    strTempJson = strTempJson.Replace("{", "");
                    strTempJson = strTempJson.Replace("}", "");
                    strTempJson = strTempJson.Replace("[", "");
                    strTempJson = strTempJson.Replace("]", "");
                    string[] strArray = strTempJson.Split(',');
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        // Worked example: {"dis":"A,B","load":"C"} splits into "dis":"A then B"
                        // then "load":"C"; index 0 sees no colon in the next segment, rejoins them
                        // and adds PORTDISCHARGE = 'A,B'; index 1 is skipped; the last index adds
                        // PODLOAD = 'C'.
                        if (i != (strArray.Length - 1))
                        {
                            // A next segment with no colon is taken as the rest of this value, so
                            // only one comma per value is rejoined.
                            if (strArray[i + 1].IndexOf(":") < 0)
                            {
                                string strKV = strArray[i] + "," + strArray[i + 1];
                                // Only the text between the first and second colon becomes the
                                // value, so a value written as "a:b" is cut to a.
                                string[] strKVArray = strKV.Split(':');
                                if (!strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    // Keys match only after their quotes are removed, exactly and
                                    // case-sensitively; a key with a leading space, or any unknown
                                    // key, adds no condition.
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {

                                        case "title":
                                            // "##" in a value is turned into a comma, which lets a
                                            // value carry more commas than the one-segment rejoin
                                            // allows.
                                            strEKeyPortDischarge += string.Format(" AND title = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;

                                        case "begintime":
                                            strEKeyPortDischarge += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;
                                        case "dis":

                                            strEKeyPortDischarge += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            break;
                                        case "load":
                                            strEKeyPortDischarge += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;
                                        case "des":

                                            strEKeyPortDischarge += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;







                                    }
                                }


                            }
                            else
                            {
                                string sstrKV = strArray[i];
                                string[] strKVArray = sstrKV.Split(':');
                                // The Length check skips a segment without a colon, such as the
                                // continuation piece the previous iteration already joined.
                                if (strKVArray.Length > 1 && !strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {

                                        case "title":
                                            strEKeyPortDischarge += string.Format(" AND title = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;

                                        case "begintime":
                                            strEKeyPortDischarge += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;
                                        case "dis":

                                            strEKeyPortDischarge += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            break;
                                        case "load":
                                            strEKeyPortDischarge += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;
                                        case "des":

                                            strEKeyPortDischarge += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;







                                    }
                                }
                            }
                        }
                        else
                        {

                            // The final segment is used only when it has a colon after its first
                            // character; nothing follows it to rejoin.
                            if (strArray[i].IndexOf(":") > 0)
                            {
                                string sstrKV = strArray[i];
                                string[] strKVArray = sstrKV.Split(':');
                                if (!strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {
                                        case "title":
                                            // Only here, for the last key in the search text, is
                                            // title matched as a substring with LIKE; in any other
                                            // position it must be equal.
                                            strEKeyPortDischarge += string.Format(" AND title like '%{0}%' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            break;

                                        case "begintime":
                                            strEKeyPortDischarge += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            break;
                                        case "dis":

                                            strEKeyPortDischarge += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            break;
                                        case "load":
                                            strEKeyPortDischarge += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;
                                        case "des":

                                            strEKeyPortDischarge += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            break;


                                    }
                                }
                            }



                        }
                    }

                    // Here the filters follow strSearchOper, the reverse of GetSearchSeaPrice; all
                    // parts are ANDed, so the count is the same.
                    strSql += strEKeyPortDischarge;




                }
            }
            // The count is read from the first cell of the first table returned.
            int iTotRows = int.Parse(EBDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iTotRows;
        }
        /// <summary>
        /// Builds the JSON for one page: takes the total from GetEBPriceQueryTotal, builds the same
        /// AND filter, selects the requested slice, serializes it and returns the text for
        /// Page_Load to write.
        /// </summary>
        private string GetSearchSeaPrice()
        {
           
          
            EBPricequeryDA EBDA = new EBPricequeryDA();
           
            DataTable dt = null;
            // The count runs as its own query with its own copy of the filter, before the page
            // query.
            int iTotRows = GetEBPriceQueryTotal();
            String strSql = "";

            String strKeyPortLoad = "";

            String strTitle = "";
            string strBeginTime = "";
            string strSdischarge = "";
            string strSload = "";
            string strSdes = "";
           

          

            // Parses the search text exactly as GetEBPriceQueryTotal does, with the same keys,
            // comma rejoining and "##" handling, so the page rows match the count.
            if (null != strSearchString)
            {
                if (!strSearchString.Trim().Equals(""))
                {
                    string strTempJson = strSearchString;
                    strTempJson = strTempJson.Replace("{", "");
                    strTempJson = strTempJson.Replace("}", "");
                    strTempJson = strTempJson.Replace("[", "");
                    strTempJson = strTempJson.Replace("]", "");
                    string[] strArray = strTempJson.Split(',');
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        if (i != (strArray.Length - 1))
                        {
                            if (strArray[i + 1].IndexOf(":") < 0)
                            {
                                string strKV = strArray[i] + "," + strArray[i + 1];
                                string[] strKVArray = strKV.Split(':');
                                if (!strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {

                                        case "title":
                                            strKeyPortLoad += string.Format(" AND title = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strTitle = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;

                                        case "begintime":
                                            strKeyPortLoad += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strBeginTime = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                        case "dis":

                                            strKeyPortLoad += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdischarge = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load":
                                            strKeyPortLoad += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            strSload = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                        case "des":

                                            strKeyPortLoad += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdes = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;







                                    }
                                }


                            }
                            else
                            {
                                string sstrKV = strArray[i];
                                string[] strKVArray = sstrKV.Split(':');
                                if (strKVArray.Length > 1 && !strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {

                                        case "title":
                                            strKeyPortLoad += string.Format(" AND title = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strTitle = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;

                                        case "begintime":
                                            strKeyPortLoad += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strBeginTime = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                        case "dis":

                                            strKeyPortLoad += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdischarge = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load":
                                            strKeyPortLoad += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));

                                            strSload = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                        case "des":

                                            strKeyPortLoad += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdes = strKVArray[1].Replace("\"", "").Replace("##", ",");

                                            break;







                                    }
                                }
                            }
                        }
                        else
                        {

                            if (strArray[i].IndexOf(":") > 0)
                            {
                                string sstrKV = strArray[i];
                                string[] strKVArray = sstrKV.Split(':');
                                if (!strKVArray[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (strKVArray[0].Replace("\"", ""))
                                    {
                                        case "title":
                                            // As in the count, title is matched with LIKE only
                                            // when it is the last key.
                                            strKeyPortLoad += string.Format(" AND title like '%{0}%' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strTitle = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;

                                        case "begintime":
                                            strKeyPortLoad += string.Format(" AND BEGINTIME = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strBeginTime = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "dis":
                                            strKeyPortLoad += string.Format(" AND PORTDISCHARGE = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdischarge = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "load":
                                            strKeyPortLoad += string.Format(" AND PODLOAD = '{0}'", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSload = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                        case "des":
                                            strKeyPortLoad += string.Format(" AND DESTINATION = '{0}' ", strKVArray[1].Replace("\"", "").Replace("##", ","));
                                            strSdes = strKVArray[1].Replace("\"", "").Replace("##", ",");
                                            break;
                                      


                                    }
                                }
                            }



                        }
                    }



                }
            }




            int iMaxPage;
            if (iTotRows > 0 && iRows > 0)
            {
                // Ceiling division: 45 rows at 20 per page gives 45 % 20 = 5, so 2 + 1 = 3 pages,
                // while 40 rows gives exactly 2; a zero count or page size gives 0.
                iMaxPage = iTotRows % iRows > 0 ? iTotRows / iRows + 1 : iTotRows / iRows;
            }
            else
            {
                iMaxPage = 0;
            }
            String strSqlSel;
            // Page 1 uses a plain TOP, and later pages skip earlier rows with NOT IN; a page size
            // of 0 returns every matching row.
            if (iPage > 0 && iRows > 0)
            {
                if (iPage == 1)
                {

                    strSqlSel = " SELECT {0} GID,title,convert(char(10),BEGINTIME,20) AS BEGINTIME" +                      
                                @" FROM op_sailingdate WHERE ISISSUE=1 " +                                
                                strKeyPortLoad +
                                 strSearchOper +                              
                                "  ORDER BY " + strSidx + " " + strSord + " ";
                    // With 20 rows per page, {0} becomes "top 20".
                    strSql = string.Format(strSqlSel, "top " + iRows.ToString());
                }
                else
                {
                    // Rows to skip: page 3 at 20 per page skips the top 40 and takes the next 20,
                    // rows 41 to 60.
                    String strtopValue = "top " + (iRows * (iPage - 1)).ToString();
                    String strTotTopValue = "top " + iRows.ToString();
                    // The inner SELECT lists the GIDs of all earlier pages under the same filter
                    // and order, and the outer SELECT repeats the filter so skipped rows and
                    // returned rows come from one set.
                    strSqlSel = " SELECT {0} GID,title,convert(char(10),BEGINTIME,20) AS BEGINTIME" +
                                @" FROM op_sailingdate WHERE ISISSUE=1 and " +
                                @" GID NOT IN (SELECT {1} GID FROM op_sailingdate  WHERE ISISSUE=1 " +
                                strKeyPortLoad + strSearchOper +
                                @" ORDER BY " + strSidx + " " + strSord + " ) " +                       
                                 strKeyPortLoad + strSearchOper +
                                @" ORDER BY " + strSidx + " " + strSord + " ";
                    // {0} receives the page size for the outer TOP and {1} the skip count for the
                    // inner TOP.
                    strSql = string.Format(strSqlSel, strTotTopValue, strtopValue);
                }
            }
            else
            {
                strSqlSel = " SELECT GID,title,convert(char(10),BEGINTIME,20) AS BEGINTIME" +
                      @" FROM op_sailingdate  WHERE ISISSUE=1 "  +                     
                       strKeyPortLoad +
                       strSearchOper +                    
                        "  ORDER BY " + strSidx + " " + strSord + " ";

               // Format without arguments still parses braces, but braces were removed from the
               // search text and the sort fields allow none, so none reach here.
               strSql = string.Format(strSqlSel);
            }
            // Columns come back in SELECT order: GID, title, BEGINTIME.
            dt = EBDA.GetExcuteSql(strSql).Tables[0];

            StringBuilder sb = new StringBuilder();

            sb.Append("{");
            sb.Append("\"griddatas\":[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 (GID) is written as "id"; each value goes through
                // JavaScriptStringEncode, so quotes and backslashes in the data cannot end the
                // JSON string early.
                sb.Append("{\"id\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        // Every other column is keyed by its lowercased name, here "title" and
                        // "begintime"; only the last column leaves out the trailing comma.
                        sb.Append("\"" +
                           dt.Columns[j].ColumnName.ToString().ToLower() +
                       "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" +
                           dt.Columns[j].ColumnName.ToString().ToLower() +
                       "\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Row objects are separated by commas with none after the last; with no rows,
                // griddatas is [].
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }

            sb.Append("],");
            // Trailing metadata, e.g. {"griddatas":[...],"page": 3,"record":45,"rows":
            // 20,"total":3}: page and rows echo the request, record is the full filtered count and
            // total the page count.
            sb.Append("\"page\": " + iPage + ",");
            sb.Append("\"record\":" + iTotRows + ",");
            sb.Append("\"rows\": " + iRows + ",");
            sb.Append("\"total\":" + iMaxPage);
            sb.Append("}");
            return sb.ToString();

        }
    }
}
