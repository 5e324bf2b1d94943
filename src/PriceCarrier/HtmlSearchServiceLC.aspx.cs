/*
 * Serves one grid page of eb_pricequery rows of type LC as JSON. Page_Load reads paging, sort,
 * filter and flag values from the query string into fields, and writes a response only when page
 * is above zero. GetSearchSeaPrice first calls GetEBPriceQueryTotal, which parses the same
 * searchString into a row count. It then parses the string again into the same AND filters, adds
 * TOP-based paging and the sort, runs the query and builds the JSON by hand. When a lane or
 * carrier filter was given, it also passes the search to GetEBPricequeryListLOG.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.PriceCarrier
{
    public partial class HtmlSearchServiceLC : System.Web.UI.Page
    {
        /// <summary>
        /// Requested page number. It is 0 when absent, and only a value above 0 makes Page_Load
        /// write any output.
        /// </summary>
        int iPage;
        /// <summary>
        /// Rows per page, 0 when absent. With 0, the total page count is 0 and the row query has no
        /// TOP clause.
        /// </summary>
        int iRows;
        /// <summary>
        /// ORDER BY column. It is only set when sidx is given, and by then it is limited to word
        /// characters or replaced with GID.
        /// </summary>
        String strSidx;
        /// <summary>
        /// Sort direction, always either "desc" or "asc" once sord is given; any other input
        /// becomes "asc".
        /// </summary>
        String strSord;
        /// <summary>
        /// Search text after unescaping. Both query builders parse it with the same comma and colon
        /// rules.
        /// </summary>
        String strSearchString;
        /// <summary>
        /// Public company filter value, empty until a companyid pair is parsed. Both query builders
        /// overwrite it, and the log call trims it, so the empty default keeps that call working
        /// when no company was given.
        /// </summary>
        public String strCompanyID = "";

        String strUserName;
        String strPassWord;
        /// <summary>
        /// Handle value, trimmed and lower-cased.
        /// </summary>
        String strHandle;
        /// <summary>
        /// Filled from the searchField parameter. It is used for the sign-in check and for the log
        /// call.
        /// </summary>
        String strUserID;
        /// <summary>
        /// Ends up either " and 1&gt;2", a condition that matches no row, or empty. It is appended
        /// after the filters in both the count and row queries.
        /// </summary>
        String strSearchOper;

        /// <summary>
        /// Parses the query string in a fixed order: paging, sort and search values are read before
        /// GetSearchSeaPrice runs, because that method uses them. A page or rows value that is not
        /// an integer makes int.Parse throw before anything is written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            }

            if (Request.QueryString["page"] != null)
            {
                
                this.iPage = int.Parse(Request.QueryString["page"].ToString());
            }
            else
            {
                this.iPage = 0;
            }

            if (Request.QueryString["rows"] != null)
            {
               
                this.iRows = int.Parse(Request.QueryString["rows"].ToString());
            }
            else
            {
                this.iRows = 0;
            }

            if (Request.QueryString["sidx"] != null)
            {
               
                this.strSidx = SafeSortField(Request.QueryString["sidx"].ToString());
            }

            if (Request.QueryString["sord"] != null)
            {
                
                this.strSord = Request.QueryString["sord"].ToString().Trim().ToLower() == "desc" ? "desc" : "asc";
            }

            if (Request.QueryString["searchField"] != null)
            {
                
                this.strUserID = Request.QueryString["searchField"].ToString().Trim();
            }

            if (Request.QueryString["searchString"] != null)
            {
                
                System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();
              
                this.strSearchString = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["searchString"].ToString())));

            }

            if (Request.QueryString["searchOper"] != null)
            {
                
                this.strSearchOper = Request.QueryString["searchOper"].ToString();

                // A searchOper of exactly "0" (after trimming) adds a condition no row meets, so
                // both the count and the grid come back empty. Any other value adds nothing.
                if (this.strSearchOper.Trim().Equals("0"))
                {
                    this.strSearchOper = " and 1>2";
                }
                else
                {
                    this.strSearchOper = "";
                }

            }


            // The JSON is written only for page 1 or higher. With no page or page 0, the response
            // body stays empty.
            if (this.iPage > 0)
            {
                
                Response.Write(GetSearchSeaPrice());
            }

            if (Request.QueryString["username"] != null)
            {
                
                this.strUserName = Request.QueryString["username"].ToString().Trim();
            }

            if (Request.QueryString["password"] != null)
            {
                
                this.strPassWord = Request.QueryString["password"].ToString().Trim();
            }
        }

        /// <summary>
        /// Keeps a sort column made of one or more letters, digits or underscores, such as "LANE".
        /// Anything else, for example "LANE desc", gives "GID".
        /// </summary>
        private static String SafeSortField(String strField)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(strField, @"^\w+$") ? strField : "GID";
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static String SqlText(String strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        
        /// <summary>
        /// Returns true only when a login record exists for strUserID and its sign-in time plus
        /// ExpiresMinutes is later than the record's own ServerDateTime. A successful check also
        /// calls UpdateLoginStatusForReSign on the record.
        /// </summary>
        private bool ValidateSignIn(String strTempUserID)
        {
            bool flag = false;

            UserLoginStatusDA LoginDA = new UserLoginStatusDA();

            UserLoginStatusEntity LoginEntity = new UserLoginStatusEntity();

            LoginEntity = LoginDA.GetLoginStatusByUserID(strUserID);

            // A record whose GID is null counts as "no login found", so the result is false.
            if (LoginEntity.GID != null)
            {
                System.DateTime StartTime = LoginEntity.SignInTime;
                System.DateTime ServerDateTime = LoginEntity.ServerDateTime;

                // Example: signed in at 10:00 with 30 minutes gives a limit of 10:30. A
                // ServerDateTime of 10:31 makes the comparison at most 0, so the result is false.
                // A ServerDateTime of 10:20 is re-signed and gives true.
                double ExpiresMinutes = double.Parse(LoginEntity.ExpiresMinutes.ToString());

                if (StartTime.AddMinutes(ExpiresMinutes).CompareTo(ServerDateTime) <= 0)
                {
                    flag = false;
                }
                else
                {
                    LoginDA.UpdateLoginStatusForReSign(LoginEntity);

                    flag = true;
                }
            }
            else
            {
                flag = false;
            }

            return flag;
        }


        /// <summary>
        /// Counts the LC rows that match the same companyid, lane and carrier filters as
        /// GetSearchSeaPrice, so the record total agrees with the grid. With a null or blank
        /// searchString, only the TYPE and searchOper conditions apply.
        /// </summary>
        private int GetEBPriceQueryTotal()
        {
            EBPricequeryDA enquiryDA = new EBPricequeryDA();

             String strSql = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='LC' " + strSearchOper;

            String strAddSql = "";




            if (this.strSearchString == null)
            {
                strSql = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='LC' " + strSearchOper;

            }
            else
            {
                if (this.strSearchString != null)
                {

                    if (!this.strSearchString.Trim().Equals(""))
                    {
                        // Braces and brackets are removed and the rest is split on commas. For
                        // example, {"lane":"A","carr":"B"} gives the pieces "lane":"A" and
                        // "carr":"B".
                        String jsonstr = this.strSearchString;

                        jsonstr = jsonstr.Replace("{", "");
                        jsonstr = jsonstr.Replace("}", "");

                        jsonstr = jsonstr.Replace("[", "");
                        jsonstr = jsonstr.Replace("]", "");

                        String[] arrStr = jsonstr.Split(',');




                        // Each piece is read as name:value. The last piece is handled on its own
                        // because there is no following piece to look ahead to.
                        for (int i = 0; i < arrStr.Length; i++)
                        {
                            if (i != arrStr.Length - 1)
                            {
                                // A following piece with no colon is taken as the rest of a value
                                // that held a comma. For example, "lane":"X,Y" splits into
                                // "lane":"X and Y", which are joined back to give X,Y. Only one
                                // such extra piece is joined, and the loop later skips it as a
                                // last piece without a colon.
                                if (arrStr[i + 1].IndexOf(":") < 0)
                                {

                                    // Splitting on colons keeps only the text up to the next colon
                                    // as the value, so any part after a second colon is dropped.
                                    String[] arr = (arrStr[i] + "," + arrStr[i + 1]).Split(':');

                                    if (!arr[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        String strNextName = arr[0].Replace("\"", "");

                                        switch (strNextName)
                                        {
                                            case "companyid":
                                                // Quotes are removed and "##" turns into a comma.
                                                // This lets a caller send a comma inside a value
                                                // without it being split.
                                                this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");

                                                strAddSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));

                                                break;

                                            case "lane":

                                                strAddSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));

                                                break;

                                            case "carr":

                                                strAddSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));

                                                break;


                                        }
                                    }


                                }
                                else
                                {

                                    String[] arr = arrStr[i].Split(':');

                                    // The arr.Length check skips pieces with no colon, such as a
                                    // leftover piece that was already joined to the one before it.
                                    if (arr.Length > 1 && !arr[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        String strNextName = arr[0].Replace("\"", "");
                                        switch (strNextName)
                                        {
                                            case "companyid":
                                                this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");
                                                strAddSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));
                                                break;

                                            case "lane":
                                                strAddSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                                break;

                                            case "carr":
                                                strAddSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                                break;


                                        }
                                    }

                                }


                            }
                            else
                            {


                                // A last piece is used only when a colon appears after its first
                                // character. A joined leftover like Y" is ignored here.
                                if (arrStr[i].IndexOf(":") > 0)
                                {
                                    String[] arr = arrStr[i].Split(':');

                                    if (!arr[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        String strNextName = arr[0].Replace("\"", "");
                                        switch (strNextName)
                                        {
                                            case "companyid":
                                                this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");
                                                strAddSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));
                                                break;

                                            case "lane":
                                                strAddSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                                break;

                                            case "carr":
                                                strAddSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                                break;


                                        }


                                    }
                                }


                            }
                        }

                        // The filters are appended only after the whole string has been parsed.
                        // The count query keeps no ORDER BY.
                        strSql += strAddSql;
                    }

                }

            }



           

            // The first cell of the first table returned by GetExcuteSql is read as the row count.
            int iTotal = int.Parse(enquiryDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());

            return iTotal;
        }

        /// <summary>
        /// Builds the grid JSON. It gets the total, rebuilds the filter fragment into strSql, works
        /// out the page count, wraps the fragment in a paged SELECT and serialises the rows. It
        /// also records the lane and carrier values for the log call at the end.
        /// </summary>
        private String GetSearchSeaPrice()
        {
            EBPricequeryDA enquiryDA = new EBPricequeryDA();

            DataTable dtPriceQuery;

            String strSql = "";

            String strSqlChild = "";

            // The total is taken before strSql gets any filters. GetEBPriceQueryTotal does its own
            // parsing and also sets strCompanyID.
            int iTotal = GetEBPriceQueryTotal();

            int iTotalPage = 0;

            // These hold the last lane value and the last carrier value parsed. Either being
            // non-empty triggers the log call, and only the carrier value is sent to it.
            String strCategory0 = "";
            String strCategory1 = "";


            if (this.strSearchString != null)
            {

                if (!this.strSearchString.Trim().Equals(""))
                {
                    String jsonstr = this.strSearchString;

                    // Removing braces here also means the filter fragment can never hold { or },
                    // so the later String.Format calls over the assembled SQL see no stray
                    // placeholders.
                    jsonstr = jsonstr.Replace("{", "");
                    jsonstr = jsonstr.Replace("}", "");

                    jsonstr = jsonstr.Replace("[", "");
                    jsonstr = jsonstr.Replace("]", "");

                    String[] arrStr = jsonstr.Split(',');




                    for (int i = 0; i < arrStr.Length; i++)
                    {
                        if (i != arrStr.Length - 1)
                        {
                            // Same look-ahead join as in GetEBPriceQueryTotal: a following piece
                            // without a colon is treated as the rest of a value that contained a
                            // comma.
                            if (arrStr[i + 1].IndexOf(":") < 0)
                            {

                                String[] arr = (arrStr[i] + "," + arrStr[i + 1]).Split(':');

                                if (!arr[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    String strNextName = arr[0].Replace("\"", "");

                                    switch (strNextName)
                                    {
                                        case "companyid":
                                            this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");

                                            strSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));

                                            break;
                                        case "lane":

                                            strSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory0 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;

                                        case "carr":

                                            strSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory1 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                    }
                                }


                            }
                            else
                            {

                                String[] arr = arrStr[i].Split(':');

                                // The arr.Length check skips a piece without a colon, such as the
                                // leftover half of a value that was already joined.
                                if (arr.Length > 1 && !arr[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    String strNextName = arr[0].Replace("\"", "");
                                    switch (strNextName)
                                    {
                                        case "companyid":
                                            this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");
                                            strSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));
                                            break;

                                        case "lane":
                                            strSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory0 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;

                                        case "carr":
                                            strSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory1 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                    }
                                }

                            }


                        }
                        else
                        {


                            // For the last piece, only a colon after its first character makes it
                            // a name:value pair.
                            if (arrStr[i].IndexOf(":") > 0)
                            {
                                String[] arr = arrStr[i].Split(':');

                                if (!arr[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    String strNextName = arr[0].Replace("\"", "");
                                    switch (strNextName)
                                    {
                                        case "companyid":
                                            this.strCompanyID = arr[1].Replace("\"", "").Replace("##", ",");
                                            strSql += String.Format(" AND CORPID= '{0}' ", SqlText(this.strCompanyID.Trim()));
                                            break;
                                        case "lane":
                                            strSql += String.Format(" AND LANE = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory0 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;

                                        case "carr":
                                            strSql += String.Format(" AND CARRIER = '{0}' ", SqlText(arr[1].Replace("\"", "").Replace("##", ",")));
                                            strCategory1 = arr[1].Replace("\"", "").Replace("##", ",");

                                            break;
                                    }


                                }
                            }


                        }
                    }
                }

            }



            // Rounds the page count up. For example, 45 records at 20 rows per page gives 45 % 20
            // = 5, which is above 0, so 2 + 1 = 3 pages. Zero records or zero rows gives 0.
            if (iTotal > 0 && this.iRows > 0)
            {
                iTotalPage = (iTotal % this.iRows) > 0 ? (iTotal / this.iRows) + 1 : (iTotal / this.iRows);
            }
            else
            {
                iTotalPage = 0;
            }

            // ValidateSignIn runs here for every request that reaches this point, so a still-valid
            // login is re-signed as a side effect of fetching a page.
            if (!ValidateSignIn(strUserID))
            {

                if (this.iPage > 0 && this.iRows > 0)
                {
                    // Page 1 needs only TOP rows. {0} in the template is replaced with "top N" by
                    // String.Format.
                    if (this.iPage == 1)
                    {
                        strSqlChild = "top " + this.iRows.ToString();

                        strSql = " SELECT {0} GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LC' "
                        + strSql + strSearchOper + "  ORDER BY " + this.strSidx + " " + this.strSord + " ";

                        strSqlChild = String.Format(strSql, strSqlChild);
                    }
                    else
                    {
                        // Later pages skip earlier rows with NOT IN. The inner query takes the
                        // GIDs of the first rows*(page-1) rows in the same order, and the outer
                        // query takes the next TOP rows. For example, rows 20 on page 3 gives an
                        // inner TOP 40 and an outer TOP 20.
                        strSqlChild = "top " + (this.iRows * (this.iPage - 1)).ToString();
                        String strz = "top " + this.iRows.ToString();

                        // The filter fragment and searchOper go into both the inner and the outer
                        // query. This keeps the skipped GIDs and the returned rows taken from the
                        // same filtered, sorted set.
                        strSql = " SELECT {0} GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery WHERE GID NOT IN "
                        + "(SELECT {1} GID FROM eb_pricequery  WHERE TYPE='LC' " + strSql + strSearchOper + " ORDER BY " + this.strSidx + " " + this.strSord + " ) and TYPE='LC' "
                         + strSql + strSearchOper + " ORDER BY " + this.strSidx + " " + this.strSord + " ";

                        strSqlChild = String.Format(strSql, strz, strSqlChild);

                    }


                }
                else
                {
                    // With no usable page or rows value, every matching row is returned in sort
                    // order. Calling String.Format with no arguments still parses the text, which
                    // works because braces were removed from the filters.
                    strSql = " SELECT GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery  WHERE TYPE='LC' "
                    + strSql + strSearchOper + "  ORDER BY " + this.strSidx + " " + this.strSord + " ";

                    strSqlChild = String.Format(strSql);
                }
            }
            else
            {
                // This branch builds the same paged shape for a valid sign-in: TOP rows on page 1,
                // and NOT IN over the earlier rows on later pages.
                if (this.iPage > 0 && this.iRows > 0)
                {
                    if (this.iPage == 1)
                    {
                        strSqlChild = "top " + this.iRows.ToString();

                        strSql = " SELECT {0} GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LC' "
                        + strSql + strSearchOper + "  ORDER BY " + this.strSidx + " " + this.strSord + " ";

                        strSqlChild = String.Format(strSql, strSqlChild);
                    }
                    else
                    {
                        // {0} gets the page size (strz) and {1} gets the number of rows to skip.
                        // For example, rows 10 on page 2 gives an outer TOP 10 and an inner TOP
                        // 10.
                        strSqlChild = "top " + (this.iRows * (this.iPage - 1)).ToString();
                        String strz = "top " + this.iRows.ToString();

                        strSql = " SELECT {0} GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery WHERE GID NOT IN "
                        + "(SELECT {1} GID FROM eb_pricequery  WHERE TYPE='LC' " + strSql + strSearchOper + " ORDER BY " + this.strSidx + " " + this.strSord + " ) and TYPE='LC' "
                         + strSql + strSearchOper + " ORDER BY " + this.strSidx + " " + this.strSord + " ";

                        strSqlChild = String.Format(strSql, strz, strSqlChild);

                    }


                }
                else
                {
                   strSql = " SELECT GID,CARRIER,CARRIERCN,LANE,EFFECTIVEDATE,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LC' "
                    + strSql + strSearchOper + "  ORDER BY " + this.strSidx + " " + this.strSord + " ";

                    strSqlChild = String.Format(strSql);
                }
            }




            // Only the first table in the returned DataSet is read.
            dtPriceQuery = enquiryDA.GetExcuteSql(strSqlChild).Tables[0];

            StringBuilder sb = new StringBuilder();

            sb.Append("{");


            sb.Append("\"griddatas\":[");

            // Each row becomes an object. The first column, GID, is emitted as "id", and every
            // other column is keyed by its lower-cased column name. All values are written as JSON
            // strings.
            for (int i = 0; i < dtPriceQuery.Rows.Count; i++)
            {
                sb.Append("{\"id\":\"" + dtPriceQuery.Rows[i][0].ToString() + "\",");

                for (int j = 1; j < dtPriceQuery.Columns.Count; j++)
                {
                    String tmpstr = dtPriceQuery.Rows[i][j].ToString();
                    // Backslashes are doubled before quotes are escaped. Doing it in the other
                    // order would double the backslash that escapes each quote.
                    tmpstr = tmpstr.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    // CRLF is replaced before a lone LF, so a Windows line break becomes two
                    // spaces rather than four.
                    tmpstr = tmpstr.Replace("\r\n", "  ");
                    tmpstr = tmpstr.Replace("\n", "  ");
                    // A comma is placed between fields and between row objects but not after the
                    // last one, which keeps the array and objects valid JSON. An empty table gives
                    // "griddatas":[].
                    if (j == dtPriceQuery.Columns.Count - 1)
                    {
                        sb.Append("\"" + dtPriceQuery.Columns[j].ColumnName.ToString().ToLower() + "\":\"" + tmpstr + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dtPriceQuery.Columns[j].ColumnName.ToString().ToLower() + "\":\"" + tmpstr + "\",");
                    }
                }

                if (i == dtPriceQuery.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }



            sb.Append("],");

            // page and rows echo the request, record is the count from GetEBPriceQueryTotal, and
            // total is the rounded-up page count.
            sb.Append("\"page\": " + this.iPage + ",");
            sb.Append("\"record\":" + iTotal + ",");
            sb.Append("\"rows\": " + this.iRows + ",");
            sb.Append("\"total\":" + iTotalPage);


            sb.Append("}");


            // Builds a list of six quoted values with the quote-doubled carrier in the third slot
            // and 'LC' in the last. This list goes to GetEBPricequeryListLOG.
            String strTypes = "'','','" + SqlText(strCategory1) + "','','','LC'";

            // The log call happens only when a lane or carrier filter was parsed. A search by
            // company alone writes nothing to the log.
            if (strCategory0 != "" || strCategory1 != "")
            {
                T_ALL_DA allDA = new T_ALL_DA();
                // Sends the user id from searchField and the trimmed company id. The returned flag
                // is not used for the response.
                bool bFlag = allDA.GetEBPricequeryListLOG(strTypes, this.strUserID, this.strCompanyID.Trim());
            }



            // The JSON is built before the log call, so the call does not change what is returned.
            // The caller writes this string to the response as is.
            return sb.ToString();
        }
    }
}
