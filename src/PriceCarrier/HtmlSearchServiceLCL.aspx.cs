/*
 * Serves a paged JSON price list for LCL sea freight to a grid client. Page_Load reads paging,
 * sorting and search values from the query string into fields, and when a page number above zero
 * is given it writes the result of GetSearchSeaPrice to the response. GetSearchSeaPrice first
 * calls GetEBPriceQueryTotal for the matching row count. It then parses the same searchString into
 * AND filters on eb_pricequery, builds a TOP / NOT IN page query, and serialises the rows as JSON
 * with page, record, rows and total. Each method parses searchString separately, so their filter
 * handling must stay identical, and searches with a lane, carrier, destination or load filter are
 * also logged through T_ALL_DA.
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
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
namespace CalbeRo.PriceCarrier
{
public partial class HtmlSearchServiceLCL : System.Web.UI.Page
{
    /// <summary>
    /// Requested page, starting at 1; it is 0 when absent, and at 0 or below Page_Load writes
    /// nothing.
    /// </summary>
    private int iPage;//当前页数
    /// <summary>
    /// Page size; it is 0 when absent, which turns off TOP paging and the page-count division.
    /// </summary>
    private int iRows;//一页多少条
    /// <summary>
    /// Always passed through SafeSortColumn first, because it is concatenated straight into ORDER
    /// BY.
    /// </summary>
    private String strSidx;//用列名排序
    /// <summary>
    /// Holds only asc or desc once SafeSortOrder has run.
    /// </summary>
    private String strSord;//升序降序
    /// <summary>
    /// Filter text after unescaping; GetEBPriceQueryTotal and GetSearchSeaPrice each parse it on
    /// their own.
    /// </summary>
    private String strSearchString;//查询字符
    private String strUserName;//用户名
    private String strPassWord;//密码
    private String strHandle;//操作
    /// <summary>
    /// Filled from the searchField parameter; ValidateSignIn looks up login status by it, and the
    /// search log records it.
    /// </summary>
    private String strUserID;//用户ID
    /// <summary>
    /// Either empty or a clause that is always false; every query appends it unquoted right after
    /// the TYPE filter.
    /// </summary>
    private String strSearchOper;//查询方式和/或
    /// <summary>
    /// Set as a side effect whenever a companyid filter is parsed; it stays empty when no such
    /// filter is sent.
    /// </summary>
    public string strCompanyID = "";//公司ID
    /// <summary>
    /// Query-string values are read in this order; the JSON is written before username and password
    /// are read, so those two never affect the response.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["handle"] != null)
        {
            strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
        }
        if (Request.QueryString["page"] != null)
        {
            // int.Parse throws FormatException for a non-numeric page or rows value, which ends
            // the request with an error.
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
            this.strSidx = SafeSortColumn(Request.QueryString["sidx"].ToString());
        }
        if (Request.QueryString["sord"] != null)
        {
            this.strSord = SafeSortOrder(Request.QueryString["sord"].ToString());
        }
        if (Request.QueryString["searchField"] != null)
        {
            this.strUserID = Request.QueryString["searchField"].ToString().Trim();
        }
        if (Request.QueryString["searchString"] != null)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            this.strSearchString = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["searchString"].ToString())));


        }
        if (Request.QueryString["searchOper"] != null)
        {
            this.strSearchOper = Request.QueryString["searchOper"].ToString();
            // A searchOper of 0 appends ' and 1>2', which makes every WHERE false, so the count is
            // 0 and griddatas is empty. Any other value appends nothing, and when the parameter is
            // absent the null concatenates as empty.
            if (this.strSearchOper.Trim().Equals("0"))
            {
                this.strSearchOper = " and 1>2";
            }
            else
            {
                this.strSearchOper = "";
            }
        }
        // Output only happens for page 1 or above; without a page value this code writes an empty
        // body.
        if (iPage > 0)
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
        if (this.strHandle != null)
        {
            if (this.strUserName != null && this.strPassWord != null)
            {
            }
        }

    }
    //转义SQL字符串中的单引号
    private static string SqlQuote(string value)
    {
        // Doubling single quotes keeps a filter value inside its '...' literal, so O'Neil becomes
        // O''Neil; null passes through and concatenates as empty.
        if (value == null)
        {
            return null;
        }
        return value.Replace("'", "''");
    }
    //排序列名只允许字母数字下划线
    private static string SafeSortColumn(string value)
    {
        // Only the shape of an identifier is checked, not whether the column exists. Anything
        // else, such as 'GID desc' or 'a;b', falls back to GID, so nothing extra reaches ORDER BY.
        if (value != null && Regex.IsMatch(value.Trim(), "^[A-Za-z_][A-Za-z0-9_]*$"))
        {
            return value.Trim();
        }
        return "GID";
    }
    //排序方式只允许asc/desc
    private static string SafeSortOrder(string value)
    {
        // The match ignores case, so DESC or ' desc ' give desc; any other text, including
        // misspellings, gives asc.
        if (value != null && value.Trim().ToLower().Equals("desc"))
        {
            return "desc";
        }
        return "asc";
    }
    /**
    /// 验证该用户是否已经登陆
    */
    private bool ValidateSignIn(String strTempUserID)
    {
        // Returns true only when a login status row exists and SignInTime plus ExpiresMinutes is
        // later than ServerDateTime. In that case it also calls UpdateLoginStatusForReSign, so
        // every check inside the validity window refreshes the record.
        bool flag = false;
        UserLoginStatusDA userloginstatusda = new UserLoginStatusDA();
        UserLoginStatusEntity userloginstatus = new UserLoginStatusEntity();
        // The lookup uses the strUserID field, which Page_Load filled from searchField.
        userloginstatus = userloginstatusda.GetLoginStatusByUserID(strUserID);
        if (userloginstatus.GID != null)
        {
            DateTime signintime = userloginstatus.SignInTime;
            DateTime serverdatetime = userloginstatus.ServerDateTime;
            // Example: with SignInTime 10:00, ExpiresMinutes 30 and ServerDateTime 10:20, 10:30 is
            // later than 10:20, so the login counts as live. At ServerDateTime 10:30 CompareTo
            // returns 0 and the check fails.
            double expiresMinutes = double.Parse(userloginstatus.ExpiresMinutes.ToString());
            if (!(signintime.AddMinutes(expiresMinutes).CompareTo(serverdatetime) > 0))
            {
                flag = false;
            }
            else
            {
                userloginstatusda.UpdateLoginStatusForReSign(userloginstatus);
                flag = true;
            }
        }
        else
        {
            return false;
        }
        return flag;
    }
    //获取查询记录总条数
    private int GetEBPriceQueryTotal()
    {
        // Applies the same companyid, lane, carr, dis and load filters as GetSearchSeaPrice to a
        // COUNT(*), so record and total match the rows on the page.
        EBPricequeryDA eBPricequeryDA = new EBPricequeryDA();
        string sql = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='LCL' " + this.strSearchOper;
        string convertSql = "";
        // ValidateSignIn can refresh the login status here; the count text is the same whichever
        // result it returns.
        if (!ValidateSignIn(this.strUserID))
        {
            sql = "SELECT COUNT(*) FROM eb_pricequery WHERE TYPE='LCL' " + this.strSearchOper;
        }
        {
            if (this.strSearchString != null)
            {
                if (!this.strSearchString.Trim().Equals(""))
                {
                    string js = this.strSearchString;
                    // Removing braces and brackets turns {"lane":"Asia","carr":"X"} into
                    // "lane":"Asia","carr":"X", and splitting that on commas gives one
                    // "key":"value" piece per filter.
                    js = js.Replace("{", "");
                    js = js.Replace("}", "");
                    js = js.Replace("[", "");
                    js = js.Replace("]", "");
                    string[] sites = js.Split(',');

                    for (int i = 0; i < sites.Length; i++)
                    {
                        // For every piece but the last, a following piece with no colon is read as
                        // the rest of a value that contained a comma.
                        if (!(i == sites.Length - 1))
                        {
                            if (sites[i + 1].IndexOf(":") < 0)
                            {
                                // Example: "dis":"Tokyo,Japan" splits into "dis":"Tokyo and
                                // Japan"; joining them back gives the value Tokyo,Japan. Only one
                                // extra piece is joined, and on its own turn that piece adds
                                // nothing because it has no colon.
                                string dd = sites[i] + "," + sites[i + 1];
                                string[] da = dd.Split(':');
                                // Empty or quote-only values add no filter. Only the text between
                                // the first and second colon is used as the value.
                                if (!da[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (da[0].Replace("\"", ""))
                                    {
                                        case "companyid":
                                            // In a value, ## stands for a comma, so values can
                                            // carry commas without being split apart.
                                            this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                            convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                            break;
                                        case "lane":
                                            convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "carr":
                                            convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "dis":
                                            convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "load":
                                            convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                string[] da = sites[i].Split(':');
                                // The length check drops pieces with no colon, such as a fragment
                                // that was already joined to the piece before it.
                                if (da.Length > 1 && !da[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (da[0].Replace("\"", ""))
                                    {
                                        case "companyid":
                                            this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                            convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                            break;
                                        case "lane":
                                            convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "carr":
                                            convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "dis":
                                            convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "load":
                                            convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The last piece is used only when it has a colon after its first
                            // character; a trailing fragment with no colon was already joined on
                            // the step before.
                            if (sites[i].IndexOf(":") > 0)
                            {
                                string[] da = sites[i].Split(':');
                                if (!da[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    switch (da[0].Replace("\"", ""))
                                    {
                                        case "companyid":
                                            this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                            convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                            break;
                                        case "lane":
                                            convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "carr":
                                            convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "dis":
                                            convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                        case "load":
                                            convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // Filters go after the TYPE clause and strSearchOper, so they narrow the same
                    // rows that the page query selects.
                    sql = sql + convertSql;
                }
            }
        }
        // The count query returns one row with one cell, which is parsed as the total number of
        // records.
        int total = int.Parse(eBPricequeryDA.GetExcuteSql(sql).Tables[0].Rows[0][0].ToString());
        return total;
    }
    //获取散航查价
    private string GetSearchSeaPrice()
    {
        // Counts first, then parses searchString again to build the SQL filter text and also the
        // plain lane, carrier, destination and load values used for the search log.
        EBPricequeryDA eBPricequeryDA = new EBPricequeryDA();
        DataTable dt = new DataTable();
        int total = GetEBPriceQueryTotal();
        string sql = "";
        string convertSql = "";
        string convertSql1 = "";
        string convertSql2 = "";
        string convertSql3 = "";
        // Unquoted copies of the filter values. Each stays empty unless its key is sent with a
        // non-empty value, and together they decide whether the search is logged.
        string convertLane = "", convertDest = "", convertCarr = "", convertLP = "";
        if (this.strSearchString != null)
        {
            if (!this.strSearchString.Trim().Equals(""))
            {
                string js = this.strSearchString;
                js = js.Replace("{", "");
                js = js.Replace("}", "");
                js = js.Replace("[", "");
                js = js.Replace("]", "");
                string[] sites = js.Split(',');

                for (int i = 0; i < sites.Length; i++)
                {
                    if (!(i == sites.Length - 1))
                    {
                        if (sites[i + 1].IndexOf(":") < 0)
                        {
                            string dd = sites[i] + "," + sites[i + 1];
                            string[] da = dd.Split(':');
                            if (!da[1].Replace("\"", "").Trim().Equals(""))
                            {
                                switch (da[0].Replace("\"", ""))
                                {
                                    case "companyid":
                                        this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                        convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                        break;
                                    case "lane":
                                        convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLane = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "carr":
                                        convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertCarr = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "dis":
                                        convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertDest = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "load":
                                        convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLP = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                }
                            }
                        }
                        else
                        {
                            string[] da = sites[i].Split(':');
                            if (da.Length > 1 && !da[1].Replace("\"", "").Trim().Equals(""))
                            {
                                switch (da[0].Replace("\"", ""))
                                {
                                    case "companyid":
                                        this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                        convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                        break;
                                    case "lane":
                                        convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLane = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "carr":
                                        convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertCarr = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "dis":
                                        convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertDest = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "load":
                                        convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLP = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (sites[i].IndexOf(":") > 0)
                        {
                            string[] da = sites[i].Split(':');
                            if (!da[1].Replace("\"", "").Trim().Equals(""))
                            {
                                switch (da[0].Replace("\"", ""))
                                {
                                    case "companyid":
                                        this.strCompanyID = da[1].Replace("\"", "").Replace("##", ",");
                                        convertSql += string.Format(" AND CORPID= '{0}' ", SqlQuote(this.strCompanyID.Trim()));
                                        break;
                                    case "lane":
                                        convertSql += string.Format(" AND LANE = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLane = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "carr":
                                        convertSql += string.Format(" AND CARRIER = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertCarr = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "dis":
                                        convertSql += string.Format(" AND DESTINATION = '{0}' ", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertDest = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                    case "load":
                                        convertSql += string.Format(" AND PODLOAD = '{0}'", SqlQuote(da[1].Replace("\"", "").Replace("##", ",")));
                                        convertLP = da[1].Replace("\"", "").Replace("##", ",");
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        int totalpage;
        if (total > 0 && this.iRows > 0)
        {
            // Ceiling division: 45 records at 20 rows give 45 % 20 = 5 > 0, so 2 + 1 = 3 pages; 40
            // records give exactly 2.
            totalpage = (total % this.iRows) > 0 ? ((total / this.iRows) + 1) : (total / this.iRows);
        }
        else
        {
            totalpage = 0;
        }

        // The page statement is built the same way whichever result ValidateSignIn returns; the
        // call may also refresh the login status.
        if (!ValidateSignIn(this.strUserID))
        {
            if (this.iPage > 0 && this.iRows > 0)
            {
                if (this.iPage == 1)
                {
                    // Page 1 takes the first iRows rows in sort order, for example TOP 20.
                    sql = string.Format(" SELECT {0} GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LCL' " + convertSql + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ", "top " + this.iRows.ToString());
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. Page 3 at 20 rows gives an inner
                    // TOP 40 of GIDs and an outer TOP 20 of the remaining rows, and both use the
                    // same filter and ORDER BY, so the skipped set follows the same order.
                    convertSql1 = "top " + (this.iRows * (this.iPage - 1)).ToString();
                    convertSql2 = "top " + this.iRows.ToString();
                    // The outer TOP fills {0} and the inner TOP fills {1}. Filter values cannot
                    // add format placeholders, because braces were stripped from searchString
                    // before parsing.
                    sql = string.Format(" SELECT {0} GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery WHERE GID NOT IN (SELECT {1} GID FROM eb_pricequery  WHERE TYPE='LCL' " + convertSql + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " )  and TYPE='LCL' " + convertSql + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ", convertSql2, convertSql1);
                }
            }
            else
            {
                // Reached when rows is 0 or absent, since this method only runs for a page above
                // 0; every matching row is returned without paging.
                sql = string.Format(" SELECT GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LCL' " + convertSql + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ");
            }
        }
        else
        {
            if (this.iPage > 0 && this.iRows > 0)
            {
                if (this.iPage == 1)
                {
                    sql = string.Format(" SELECT {0} GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery  WHERE TYPE='LCL' " + convertSql + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ", "top " + this.iRows.ToString());
                }
                else
                {
                    convertSql1 = "top " + (this.iRows * (this.iPage - 1)).ToString();
                    convertSql2 = "top " + this.iRows.ToString();
                    sql = string.Format(" SELECT {0} GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery WHERE GID NOT IN (SELECT {1} GID FROM eb_pricequery  WHERE TYPE='LCL' " + convertSql + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ) and TYPE='LCL' " + convertSql + strSearchOper + " ORDER BY " + strSidx + " " + strSord + " ", convertSql2, convertSql1);
                }
            }
            else
            {
                sql = string.Format(" SELECT GID,LANE,DESTINATION,CARRIER,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2 FROM eb_pricequery WHERE TYPE='LCL' " + convertSql + strSearchOper + "  ORDER BY " + strSidx + " " + strSord + " ");
            }
        }
        // Column order follows the SELECT list: GID first, then LANE through REMARK2.
        dt = eBPricequeryDA.GetExcuteSql(sql).Tables[0];

        StringBuilder json = new StringBuilder();
        json.Append("{");
        json.Append("\"griddatas\":[");
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Column 0, GID, becomes the row id; the other columns follow under their lower-cased
            // names, such as lane, lclprice and remark2.
            json.Append("{\"id\":\"" + dt.Rows[i][0].ToString() + "\",");
            for (int k = 1; k < dt.Columns.Count; k++)
            {
                string rowValue = dt.Rows[i][k].ToString();
                // Backslashes are doubled before quotes are escaped, so the backslashes added for
                // quotes are not doubled again. Line breaks become two spaces, so each value stays
                // a single JSON string.
                rowValue = rowValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                rowValue = rowValue.Replace("\r\n", "  ");
                rowValue = rowValue.Replace("\n", "  ");
                // No comma is written after the last column or the last row, so the output has no
                // trailing commas; with no rows, griddatas is an empty array.
                if (k == (dt.Columns.Count - 1))
                {
                    json.Append("\"" + dt.Columns[k].ColumnName.ToString().ToLower() + "\":\"" + rowValue + "\"");
                }
                else
                {
                    json.Append("\"" + dt.Columns[k].ColumnName.ToString().ToLower() + "\":\"" + rowValue + "\",");
                }
            }
            if (i == (dt.Rows.Count - 1))
            {
                json.Append("}");
            }
            else
            {
                json.Append("},");
            }

        }
        json.Append("],");
        // For page 2 of 45 records at 20 rows the tail reads "page": 2,"record":45,"rows":
        // 20,"total":3. record comes from the separate count query, not from dt.
        json.Append("\"page\": " + iPage + ",");
        json.Append("\"record\":" + total + ",");
        json.Append("\"rows\": " + iRows + ",");
        json.Append("\"total\":" + totalpage);
        json.Append("}");
        // Builds a quoted argument list in the order load, empty, carrier, lane, destination,
        // 'LCL', with every value quote-doubled.
        convertSql3 = "'" + SqlQuote(convertLP) + "','','" + SqlQuote(convertCarr) + "','" + SqlQuote(convertLane) + "','" + SqlQuote(convertDest) + "','LCL'";
        // A search is logged only when it sets at least one of these four filters, and the log
        // gets strUserID and the trimmed company id; a search with only companyid is not logged.
        if (convertLane != "" || convertCarr != "" || convertDest != "" || convertLP != "")
        {
            T_ALL_DA taDa = new T_ALL_DA();
            bool bl = taDa.GetEBPricequeryListLOG(convertSql3, strUserID, strCompanyID.Trim());
        }
        // Page_Load writes the returned JSON to the response.
        return json.ToString();
    }

}
}
