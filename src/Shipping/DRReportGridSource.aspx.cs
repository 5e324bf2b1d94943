/*
 * Answers a client-side grid's requests over the VW_SUMDR view, where the query string value
 * "handle" picks one plain-text reply. The reply can be the user's column layout, a row count, one
 * page of grouped rows, a column rename, the SQL text of a grouped export with a total row, or
 * three summed amounts. Each request first needs a session user id and then decodes the "hid_sel"
 * filter into ViewState, and every query appends that filter text after "WHERE 1=1". Whether the
 * filter contains "and ACCDATE=" or "and SALE=" decides the grouping columns the same way in the
 * export, count and page queries, so counts and pages describe the same rows. Column layout lives
 * in a per-user XML settings record that GetSettingXml parses, GetUserSettingXml writes back and
 * GetSqlDataIndex uses to pick and order the page's columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class DRReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Session user id. Every settings lookup and update pairs it with strType, so Page_Load
        /// sets it before any handler runs.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Settings type key, passed with strUserID so the lookup returns the grid settings record
        /// for this page rather than another grid's.
        /// </summary>
        private string strType = "51";

        /// <summary>
        /// One-based page number from "cur_page". It stays 0 when the parameter is absent, and
        /// GetLogContent then answers with an empty row list.
        /// </summary>
        private int iCurrentPage = 0;
        /// <summary>
        /// Rows per page from "show_page". A value of 0 or less also makes GetLogContent return no
        /// rows.
        /// </summary>
        private int iShowPage = 0;

        public string strgids = "";

        /// <summary>
        /// Trimmed, lower-cased "handle" value. It stays empty when the parameter is missing, so no
        /// branch below matches and nothing is written.
        /// </summary>
        private string strHandle = "";
        /// <summary>
        /// Column header to find, after the same unescaping as hid_sel. It is compared exactly
        /// against stored descriptions.
        /// </summary>
        private string strOldHeader = "";
        /// <summary>
        /// Replacement header text that is written into the matching column's Description.
        /// </summary>
        private string strNewHeader = "";

        /// <summary>
        /// Dispatches on strHandle. The handle checks are separate ifs, but strHandle holds a
        /// single value, so at most one branch writes to the response.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user no query string is read; the request moves to the error page
            // because every settings call needs the user id.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");

                return;
            }

            // Lower-casing here means "LIST" and "list" pick the same branch, and the later
            // Trim().ToLower() calls change nothing.
            if (Request.QueryString["handle"] != null)
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            // int.Parse throws on an empty or non-numeric value, so a malformed "cur_page" fails
            // the whole request instead of falling back to 0.
            if (Request.QueryString["cur_page"] != null)
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());

            // Same parsing rule as cur_page. A negative value is accepted here, and GetLogContent
            // then treats it as "no page".
            if (Request.QueryString["show_page"] != null)
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());

            // The empty string is stored before anything else, so each later
            // ViewState["hid_sel"].ToString() has a value. Empty is how getsum, GetPageInfo and
            // GetLogContent recognise that no filter was sent.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["hid_sel"] != null && Request.QueryString["hid_sel"].ToString().Trim() != "")
            {
                UnicodeEncoding ue = new UnicodeEncoding();
                ViewState["hid_sel"] = ue.GetString(ue.GetBytes(Regex.Unescape(Request.QueryString["hid_sel"].ToString().Trim())));
            }

            string strRet = "";

            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                        strRet = "-2";
                }

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or "-3" when the user has no settings record or the
                    // record has no GID.
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The integer from GetPageInfo goes out as plain decimal text.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Rows per page is passed first and the page number second, matching
                    // GetLogContent's parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present. Otherwise "-1" is written and the stored
                    // settings are not touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding ue = new UnicodeEncoding();
                        // Both headers go through the same unescape and UTF-16 round trip as
                        // hid_sel, so escaped text arrives as real characters before it is
                        // compared with stored descriptions.
                        strOldHeader = ue.GetString(ue.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = ue.GetString(ue.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes the integer from UpdateColumnHeader: the save's result, or -3
                        // when no settings exist.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                        Response.Write("-1");
                }
                // "getsum" is chained as the else branch of this check. Since strHandle has a
                // single value, the chaining changes nothing compared with a separate if.
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string sql = "";
                    // The filter is searched for the literal fragments "and ACCDATE=" and "and
                    // SALE=": case-sensitive, one space, no space before "=". A filter such as "
                    // and ACCDATE='x' and SALE='y'" takes this first branch. Text written as "AND
                    // ACCDATE =" matches neither fragment, so those columns are left out of the
                    // grouping.
                    if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // With both filters, rows are grouped per customer, business type, date,
                        // sale and CORPID, and nid becomes nid+ACCDATE+SALE, so rows split by date
                        // or sale get distinct ids. The union adds one row whose bstype carries a
                        // fixed label and whose amounts total the same grouped set, with isnull
                        // turning null group sums into 0. The final ORDER BY sorts the whole
                        // union, so the total row's place depends on how its label sorts against
                        // real bstype values.
                        sql = "select " +
                            "bstype,customername,ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                            ") as a " +
                            " " +
                            "union all " +
                            " " +
                            "select " +
                            "'总计：' as bstype,'','','',null" +
                            ",sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS" +
                            ",sum(isnull(hjRMBKP,0)) as hjRMBKP,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hjUSDSS,0)) as hjUSDSS" +
                            ",sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hjUSDKP,0)) as hjUSDKP,sum(isnull(hj,0)) as hj" +
                            ",sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS,sum(isnull(hjKP,0)) as hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                            ") as b " +
                            "ORDER BY bstype,customername,ACCDATE,SALE ";
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") <= -1)
                    {
                        // With only a date filter, SALE is emitted as an empty string and nid gets
                        // only ACCDATE appended. All four variants return the same seventeen
                        // columns in the same order, which both halves of each union all require.
                        sql = "select " +
                            "bstype,customername,ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE as nid,bstype,customername,ACCDATE,'' as SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,CORPID,nid" +
                            ") as a " +
                            " " +
                            "union all " +
                            " " +
                            "select " +
                            "'总计：' as bstype,'','','',null" +
                            ",sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS" +
                            ",sum(isnull(hjRMBKP,0)) as hjRMBKP,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hjUSDSS,0)) as hjUSDSS" +
                            ",sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hjUSDKP,0)) as hjUSDKP,sum(isnull(hj,0)) as hj" +
                            ",sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS,sum(isnull(hjKP,0)) as hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE as nid,bstype,customername,ACCDATE,'' as SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,CORPID,nid" +
                            ") as b " +
                            "ORDER BY bstype,customername,ACCDATE ";
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") <= -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // With only a sale filter, the date-only case is mirrored: ACCDATE is
                        // blanked and nid is extended by SALE alone.
                        sql = "select " +
                            "bstype,customername,'' as ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+SALE as nid,bstype,customername,'' as ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,SALE,CORPID,nid" +
                            ") as a " +
                            " " +
                            "union all " +
                            " " +
                            "select " +
                            "'总计：' as bstype,'','','',null" +
                            ",sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS" +
                            ",sum(isnull(hjRMBKP,0)) as hjRMBKP,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hjUSDSS,0)) as hjUSDSS" +
                            ",sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hjUSDKP,0)) as hjUSDKP,sum(isnull(hj,0)) as hj" +
                            ",sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS,sum(isnull(hjKP,0)) as hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+SALE as nid,bstype,customername,'' as ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,SALE,CORPID,nid" +
                            ") as b " +
                            "ORDER BY bstype,customername,SALE ";
                    }
                    else
                    {
                        // With neither fragment (including an empty filter), the inner select has
                        // no ACCDATE or SALE and the outer select supplies both as blanks.
                        // Grouping still includes CORPID, which is not in the output, so rows that
                        // differ only by CORPID appear separately with the same nid.
                        sql = "select " +
                            "bstype,customername,'' as ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid as nid,bstype,customername" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,CORPID,nid" +
                            ") as a " +
                            " " +
                            "union all " +
                            " " +
                            "select " +
                            "'总计：' as bstype,'','' as ACCDATE,'' as SALE,null" +
                            ",sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjRMBSS,0)) as hjRMBSS,sum(isnull(hjRMBWS,0)) as hjRMBWS" +
                            ",sum(isnull(hjRMBKP,0)) as hjRMBKP,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hjUSDSS,0)) as hjUSDSS" +
                            ",sum(isnull(hjUSDWS,0)) as hjUSDWS,sum(isnull(hjUSDKP,0)) as hjUSDKP,sum(isnull(hj,0)) as hj" +
                            ",sum(isnull(hjSS,0)) as hjSS,sum(isnull(hjWS,0)) as hjWS,sum(isnull(hjKP,0)) as hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid as nid,bstype,customername" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,CORPID,nid" +
                            ") as b " +
                            "ORDER BY bstype,customername ";
                    }
                    // The response is the SQL text itself; nothing is executed on this path, so
                    // the caller receives a statement to run elsewhere.
                    Response.Write(sql); 
                }
                else if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    // Writes the three totals from getsum, or an empty string when no filter was
                    // given.
                    Response.Write(getsum());
                }
            }
            else
                strRet = "-1";
        }

        /// <summary>
        /// Returns the sums of hjRMB, hjUSD and hj over the filtered view, joined by full-width
        /// commas, e.g. "1200.50，300.00，1500.50". When no rows match, the sums are database nulls
        /// and print as empty text, giving "，，". With an empty filter it returns "" without
        /// querying.
        /// </summary>
        protected string getsum()
        {
            EntityDA.T_ALL_DA all_da = new EntityDA.T_ALL_DA();
            string ret = "";
            if (ViewState["hid_sel"].ToString().Trim() != "")
            {
                // No grouping here, so these are plain totals over detail rows. They equal the sum
                // of the grid's grouped rows for the same filter, because summing per group and
                // then overall gives the same result.
                string sql = "SELECT sum(hjRMB) hjRMB,sum(hjUSD) hjUSD,sum(hj) hj FROM VW_SUMDR WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim();
                DataSet ds = all_da.GetAllSQL(sql);
                // A null DataSet, or a table without rows, leaves ret empty rather than throwing.
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Each column is read by alias, so the aliases in the query must stay
                        // hjRMB, hjUSD and hj.
                        ret += ds.Tables[0].Rows[0]["hjRMB"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hjUSD"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hj"].ToString().Trim();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads the user's settings and renames the first column whose Description equals
        /// tempOldHeader exactly (ordinal, case-sensitive). It then rebuilds the whole layout as
        /// XML and saves it, returning UpdateUserSetting's result. When no column matches, the
        /// unchanged layout is still saved. Without a record, or with a null GID, it returns -3 and
        /// saves nothing.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iRet = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            // The settings record is keyed by the session user id plus strType, the same lookup
            // GetUserSettingJson and GetSqlDataIndex make.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    // Parsing can throw on a malformed stored XML; the exception reaches the page
                    // unhandled.
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        // Only the first column in stored order with that header is renamed. If
                        // two columns share a description, the second keeps the old text.
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The XML is rebuilt from the parsed entity rather than edited in place, so
                    // GetSettingXml and GetUserSettingXml must keep the same element order for the
                    // record to reload.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iRet = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iRet = -3;
                }
            }
            else
            {
                iRet = -3;
            }


            return iRet;
        }

        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]}, giving each column's name, description,
        /// index, width and visible state, ordered by Index. For each position i from 0 to Count-1
        /// it emits the first column whose Index equals i. With indexes {0, 2, 3} and Count 3, only
        /// the columns at 0 and 2 are emitted and index 3 is never reached. It returns "-3" when
        /// there is no record or its GID is null.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder strBuider = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strBuider.Append("{");
                    // "show" carries PagePreCount, the page-pre value, not DefaultPrePageCount.
                    strBuider.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strBuider.Append("\"columns\":");

                    int i = 0;
                    StringBuilder strBuilderCol = new StringBuilder();

                    // Scanning every column for each position gives Count×Count comparisons, which
                    // keeps output in Index order regardless of the order stored in the XML.
                    for (; i < gridEntity.Columns.Count; i++)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {
                                StringBuilder strBuilder = new StringBuilder();

                                strBuilder.Append("{\"name\":\"" + item.Name + "\",");
                                strBuilder.Append("\"description\":\"" + item.Description + "\",");
                                strBuilder.Append("\"index\":" + item.Index.ToString() + ",");
                                strBuilder.Append("\"width\":" + item.Width.ToString() + ",");
                                // VisibleState is written as a bare integer, so the client reads a
                                // number here rather than a JSON boolean.
                                strBuilder.Append("\"visible\":" + item.VisibleState.ToString());
                                strBuilderCol.Append(strBuilder.ToString() + "},");
                                break;
                            }
                        }
                    }

                    string strCol = strBuilderCol.ToString().Trim();
                    // Drops the trailing comma left by the last column. When no column matched,
                    // strCol stays empty and "columns" becomes [].
                    if (strCol.EndsWith(","))
                        strCol = strCol.Substring(0, strCol.Length - 1);

                    strCol = "[" + strCol + "]";

                    strBuider.Append(strCol);
                    strBuider.Append("}");
                }
                else
                {
                    strBuider.Append("-3");
                }
            }
            else
            {
                strBuider.Append("-3");
            }
            return strBuider.ToString();
        }

        /// <summary>
        /// Reads the settings XML by child position, not by element name. Under the first node it
        /// expects GID, user id, creation time, a list of columns each holding name, description,
        /// index, width and visible, the group-by text, and a page element with the default and
        /// current page sizes. ChildNodes[0] must be that root element, so an XML declaration or
        /// comment before it would shift every position. A missing node or a non-numeric number
        /// field throws, and the catch passes the exception on to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, as does the CreateTime.ToString() in
                // GetUserSettingXml, so writing and reading must happen under the same culture for
                // the value to round-trip.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                // The number of column entries comes from the XML itself, so a layout can hold any
                // number of columns.
                int iColCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColCount; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index decides display order in GetUserSettingJson and GetSqlDataIndex; it is
                    // not tied to the entry's position in this list.
                    gridColumn.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gridColumns.Add(gridColumn);
                }

                gridEntity.Columns = gridColumns;

                // The group-by text is kept only so that GetUserSettingXml can write it back
                // unchanged.
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // The second child of the page element becomes PagePreCount, which
                // GetUserSettingJson sends as the client's "show" value.
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// Builds a COUNT(*) over the same grouped subquery that GetLogContent pages through,
        /// picking the variant with the same "and ACCDATE=" / "and SALE=" test so the total matches
        /// the listed rows. It returns what LogDA.GetPageTotal gives for that statement. The inner
        /// select lists sums the count never reads; only the GROUP BY decides how many rows there
        /// are.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();

            StringBuilder strBuilder = new StringBuilder();
            string strSql = "";
            // An empty filter skips all grouping variants and falls to the query that matches
            // nothing.
            if (ViewState["hid_sel"].ToString().Trim() != "")
            {
                // Each variant here must keep the same GROUP BY columns as the matching branch in
                // GetLogContent, or the count and the pages would disagree.
                if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                {
                    strSql = "select " +
                        "COUNT(*) " +
                        "from " +
                        "(SELECT " +
                        "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                        ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                        ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                        ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                        ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                        "FROM VW_SUMDR " +
                        "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                        "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                        ") as a";
                }
                else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") <= -1)
                {
                    strSql = "select " +
                        "COUNT(*) " +
                        "from " +
                        "(SELECT " +
                        "nid+ACCDATE as nid,bstype,customername,ACCDATE" +
                        ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                        ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                        ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                        ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                        "FROM VW_SUMDR " +
                        "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                        "group by customername,bstype,ACCDATE,CORPID,nid" +
                        ") as a";
                }
                else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") <= -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1) 
                {
                    strSql = "select " +
                        "COUNT(*) " +
                        "from " +
                        "(SELECT " +
                        "nid+SALE as nid,bstype,customername,SALE" +
                        ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                        ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                        ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                        ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                        "FROM VW_SUMDR " +
                        "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                        "group by customername,bstype,SALE,CORPID,nid" +
                        ") as a";
                }
                else
                {
                    strSql = "select " +
                        "COUNT(*) " +
                        "from " +
                        "(SELECT " +
                        "nid as nid,bstype,customername" +
                        ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                        ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                        ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                        ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                        "FROM VW_SUMDR " +
                        "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                        "group by customername,bstype,CORPID,nid" +
                        ") as a ";
                }
            }
            else
            {
                // 1<0 is never true, so the count runs over no rows at all.
                strSql = "select COUNT(*) from VW_SUMDR where 1<0";
            }

            int iRet = logDA.GetPageTotal(strSql);
            return iRet;
        }

        /// <summary>
        /// Builds one page of grouped rows and renders it as
        /// {rows:[{id:"...",data:["...",...]},...]}. The id comes from the first column (nid), and
        /// data from the other columns after GetSqlDataIndex has ordered them to the user's layout.
        /// The keys are unquoted, so the text is a JavaScript object literal rather than strict
        /// JSON, and each cell is written as its ToString text.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();

            StringBuilder strBuilder = new StringBuilder();

            string strSql = "";

            string strTopCount = "";
            string strTopMinId = "";
            // Rows per page, page number and filter must all be set. Otherwise the 1<0 query runs,
            // returning the column names with no rows, and the reply is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0 && ViewState["hid_sel"].ToString().Trim() != "")
            {
                // Page 1 needs no skipping: a single TOP n ordered by nid.
                if (tempCurPage == 1)
                {
                    if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // {0} receives "top N", so show_page 20 yields "select top 20 nid,...".
                        // The grouping and nid composition match the export's first branch.
                        strSql = string.Format("select {0} nid,bstype,customername,ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                            ") as a  " +
                            "ORDER BY nid ", "top " + tempShowPage);
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") <= -1)
                    {
                        // Date-only grouping for the first page, with SALE blanked so the column
                        // set matches the other variants.
                        strSql = string.Format("select {0} nid,bstype,customername,ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+ACCDATE as nid,bstype,customername,ACCDATE,'' as SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,CORPID,nid" +
                            ") as a  " +
                            "ORDER BY nid ", "top " + tempShowPage);
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") <= -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // Sale-only grouping for the first page, with ACCDATE blanked.
                        strSql = string.Format("select {0} nid,bstype,customername,'' as ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid+SALE as nid,bstype,customername,'' as ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,SALE,CORPID,nid" +
                            ") as a  " +
                            "ORDER BY nid ", "top " + tempShowPage);
                    }
                    else
                    {
                        // Grouping without date or sale. The inner nid is the view's nid, and both
                        // extra columns are blanks added by the outer select.
                        strSql = string.Format("select {0} nid,bstype,customername,'' as ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            "(SELECT " +
                            "nid as nid,bstype,customername" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,CORPID,nid" +
                            ") as a ORDER BY nid ", "top " + tempShowPage);
                    }
                }
                else
                {
                    // Later pages skip rows by NOT IN: strTopMinId takes the nids of all earlier
                    // pages and strTopCount the next block. With show_page 20 and cur_page 3 these
                    // are "top 40" and "top 20", returning grouped rows 41 to 60 in nid order. The
                    // product is int arithmetic on the parsed query values.
                    strTopMinId = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopCount = "top " + tempShowPage;

                    if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // Subquery c rebuilds exactly the grouped set of b, so the skipped ids
                        // come from the same ordering. The ORDER BY inside the TOP subquery is
                        // what makes "the first 40 ids" a fixed set.
                        strSql = "select nid,bstype,customername,ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            " (select {1} * from " +
                            " (SELECT " +
                            "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            " FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                            ") as b " +
                            " WHERE NID NOT IN (select {0} NID from " +
                            "(SELECT " +
                            "nid+ACCDATE+SALE as nid,bstype,customername,ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,SALE,CORPID,nid" +
                            ") as c " +
                            " ORDER BY nid )" +
                             "  ORDER BY nid " +
                            ") as a";

                        // {1} appears first in the text but takes the second argument, the page
                        // size, and {0} takes the skip count. Swapping the arguments would swap
                        // the skip and the page size.
                        strSql = string.Format(strSql, strTopMinId, strTopCount);
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") <= -1)
                    {
                        // Date-only variant of the skip query. Both b and c group without SALE and
                        // extend nid by ACCDATE only.
                        strSql = "select nid,bstype,customername,ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            " (select {1} * from " +
                            " (SELECT " +
                            "nid+ACCDATE as nid,bstype,customername,ACCDATE,'' as SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            " FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,CORPID,nid" +
                            ") as b " +
                            " WHERE NID NOT IN (select {0} NID from " +
                            "(SELECT " +
                            "nid+ACCDATE as nid,bstype,customername,ACCDATE,'' as SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,ACCDATE,CORPID,nid) as c " +
                            "ORDER BY nid)" +
                            "  ORDER BY nid " +
                            ") as a";

                        // Same argument order as the branch above: skip count first, page size
                        // second.
                        strSql = string.Format(strSql, strTopMinId, strTopCount);
                    }
                    else if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") <= -1 && ViewState["hid_sel"].ToString().Trim().IndexOf("and SALE=") > -1)
                    {
                        // Sale-only variant of the skip query. Both b and c group without ACCDATE
                        // and extend nid by SALE only.
                        strSql = "select nid,bstype,customername,'' as ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            " (select {1} * from " +
                            " (SELECT " +
                            "nid+SALE as nid,bstype,customername,'' as ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            " FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,SALE,CORPID,nid) as b " +
                            " WHERE NID NOT IN (select {0} NID from " +
                            "(SELECT " +
                            "nid+SALE as nid,bstype,customername,'' as ACCDATE,SALE" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,SALE,CORPID,nid) as c " +
                            " ORDER BY nid )" +
                            "  ORDER BY nid " +
                            ") as a";

                        strSql = string.Format(strSql, strTopMinId, strTopCount);
                    }
                    else
                    {
                        // Variant without date or sale. The nid compared in NOT IN is the view's
                        // own nid without any suffix.
                        strSql = "select nid,bstype,customername,'' as ACCDATE,'' as SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "from " +
                            " (select {1} * from " +
                            " (SELECT " +
                            "nid,bstype,customername" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            " FROM VW_SUMDR " +
                            "WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,CORPID,nid) as b " +
                            " WHERE NID NOT IN (select {0} NID from " +
                            "(SELECT " +
                            "nid,bstype,customername" +
                            ",sum(hjRMB) as hjRMB,sum(hjRMBSS) as hjRMBSS,sum(hjRMBWS) as hjRMBWS" +
                            ",sum(hjRMBKP) as hjRMBKP,sum(hjUSD) as hjUSD,sum(hjUSDSS) as hjUSDSS" +
                            ",sum(hjUSDWS) as hjUSDWS,sum(hjUSDKP) as hjUSDKP,sum(hj) as hj" +
                            ",sum(hjSS) as hjSS,sum(hjWS) as hjWS,sum(hjKP) as hjKP " +
                            "FROM VW_SUMDR WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " " +
                            "group by customername,bstype,CORPID,nid) as c " +
                            " ORDER BY nid )" +
                            "  ORDER BY nid " +
                            ") as a";

                        strSql = string.Format(strSql, strTopMinId, strTopCount);
                    }
                }
            }
            else
            {
                // The fallback selects the view's columns directly, without grouping.
                // GetSqlDataIndex still finds named columns to arrange even though no rows come
                // back.
                strSql = " SELECT " +
                            "nid,bstype,customername,ACCDATE,SALE,getdate() as rqdate" +
                            ",hjRMB,hjRMBSS,hjRMBWS,hjRMBKP,hjUSD,hjUSDSS,hjUSDWS,hjUSDKP,hj,hjSS,hjWS,hjKP " +
                            "FROM VW_SUMDR " +
                            "WHERE 1<0 ";
            }

            // Columns are picked and ordered to the user's layout before rendering. The call's
            // first table holds the query result.
            DataTable logDT = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < logDT.Rows.Count; i++)
            {
                // The id is always column 0; GetSqlDataIndex keeps the query's first column in
                // front, so this stays nid.
                strBuilder.Append("{id:\"" + logDT.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");

                // j starts at 1 so the id column is not repeated in data. The last cell gets no
                // comma, so the array has no trailing comma.
                for (int j = 1; j < logDT.Columns.Count; j++)
                {
                    if (j == logDT.Columns.Count - 1)
                        strBuilder.Append("\"" + logDT.Rows[i][j].ToString() + "\"");
                    else
                        strBuilder.Append("\"" + logDT.Rows[i][j].ToString() + "\",");
                }

                // The last row closes without a comma; an empty table leaves "rows:[]".
                if (i == logDT.Rows.Count - 1)
                    strBuilder.Append("]}");
                else
                    strBuilder.Append("]},");
            }

            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Runs a COUNT(*) over the filtered view and renders each result row as
        /// {id:"...",userdata:{...},data:[...]}, where userdata maps column names to values. The
        /// count query yields one row with one column, so the inner loop never runs. The reply is
        /// then a single entry whose id is the count and whose userdata and data are empty.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();

            StringBuilder strBuilder = new StringBuilder();
            StringBuilder pkgList = new StringBuilder();
            StringBuilder strDataList = new StringBuilder();

            // string.Format has no format items to fill here; the filter is already concatenated
            // into the text.
            string strSql = string.Format("SELECT COUNT(*) FROM VW_SUMDR WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + "");

            DataTable logDT = logDA.GetExcuteSql(strSql).Tables[0];

            strBuilder.Append("{");
            strBuilder.Append("rows:[");

            for (int i = 0; i < logDT.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + logDT.Rows[i][0].ToString() + "\",");
                pkgList.Append("userdata:{");
                strDataList.Append("data:[");

                for (int j = 1; j < logDT.Columns.Count; j++)
                {
                    if (j == logDT.Columns.Count - 1)
                    {
                        // Each userdata pair uses the column name as key, so the client can read
                        // values by name as well as by position in data.
                        pkgList.Append("\"" + logDT.Columns[j].ColumnName + "\":\"" + logDT.Rows[i][j].ToString() + "\"");
                        strDataList.Append("\"" + logDT.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        pkgList.Append("\"" + logDT.Columns[j].ColumnName + "\":\"" + logDT.Rows[i][j].ToString() + "\",");
                        strDataList.Append("\"" + logDT.Rows[i][j].ToString() + "\",");
                    }
                }
                pkgList.Append("}");
                strDataList.Append("]");

                // userdata comes before data inside the same object, separated by a comma.
                strBuilder.Append(pkgList.ToString() + ",");
                strBuilder.Append(strDataList);

                if (i == logDT.Rows.Count - 1)
                    strBuilder.Append("}");
                else
                    strBuilder.Append("},");
            }

            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns a copy of the query table with columns picked and ordered by the user's layout.
        /// The first query column always comes first; then, for each position 0, 1, 2..., it adds
        /// the first layout column with that Index whose Name equals a query column name. Layout
        /// columns without a matching query column are skipped, and query columns missing from the
        /// layout are dropped. Without a settings record or GID, the input table is returned
        /// unchanged in query order.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder strBuider = new StringBuilder();
            DataTable rvtTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int i = 0;
                    StringBuilder strBuilderCol = new StringBuilder();

                    // The first column and all rows are created before the others, so later
                    // columns can fill cells by row index k. Both tables keep the same row order.
                    rvtTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow tempRow = rvtTable.NewRow();
                        // Values are copied as their ToString text into a column typed like the
                        // source, and the DataRow assignment converts the text back to that type.
                        tempRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString();
                        rvtTable.Rows.Add(tempRow);
                    }

                    // Same position-by-position scan as GetUserSettingJson, so the grid's columns
                    // and its header list follow one order.
                    for (; i < gridEntity.Columns.Count; i++)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // String.Equals compares ordinally and case-sensitively, so a
                                    // layout Name must match the SQL alias exactly, e.g. "hjRMB"
                                    // and not "HJRMB".
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        // The new column takes the source column's DataType, so
                                        // numeric and date columns keep their types in the
                                        // returned table.
                                        rvtTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Cells are filled by row position k; this relies on
                                            // the rows having been added in source order above.
                                            rvtTable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                        }

                                        // Only the first query column with that name is used; the
                                        // scan moves to the next layout position.
                                        break;
                                    }
                                }

                                break;
                            }
                        }
                    }
                }
                else
                    return tempTable;
            }
            else
                return tempTable;

            return rvtTable;
        }

        /// <summary>
        /// Writes the layout back as a "user-settings" element whose children are in exactly the
        /// order GetSettingXml reads them: GID, userid, create-time, columns, group-by, then page
        /// with page-default and page-pre. Each column holds name, description, index, width and
        /// visible in that order. No XML declaration is added, so the root stays ChildNodes[0] when
        /// the saved OuterXml is loaded again.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDox = new XmlDocument();

            XmlElement root = xmlDox.CreateElement("user-settings");
            XmlElement gid = xmlDox.CreateElement("GID");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userID = xmlDox.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            XmlElement createTime = xmlDox.CreateElement("create-time");
            // ToString uses the current culture and drops fractions of a second. GetSettingXml
            // reads it back with DateTime.Parse, which relies on the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xmlDox.CreateElement("columns");
            // Columns are written in list order, not Index order; display order on reload comes
            // from each index value.
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = xmlDox.CreateElement("column");

                XmlElement name = xmlDox.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);

                XmlElement desc = xmlDox.CreateElement("description");
                desc.InnerText = item.Description;
                column.AppendChild(desc);

                XmlElement index = xmlDox.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmlDox.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xmlDox.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);

                // Each column's children must stay in this order, because GetSettingXml reads them
                // by position.
                columns.AppendChild(column);
            }
            root.AppendChild(columns);


            XmlElement groupBy = xmlDox.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = xmlDox.CreateElement("page");
            XmlElement pageDefault = xmlDox.CreateElement("page-default");
            // DefaultPrePageCount goes into page-default and PagePreCount into page-pre, matching
            // the two positions GetSettingXml reads under the page element.
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlDox.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);

            // The root is appended only after all its children are built, making it the document's
            // single top-level node.
            xmlDox.AppendChild(root);

            return xmlDox;
        }
    }
}
