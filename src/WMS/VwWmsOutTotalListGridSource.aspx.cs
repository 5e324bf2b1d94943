/*
 * Serves a grouped outbound-stock summary grid over query-string requests, choosing the reply by
 * the handle parameter: the saved column layout as JSON, the total row count, one page of rows as
 * JSON, a column rename, or the text of an export query. Every handler needs a USERID in session,
 * and strUserID together with strType selects the user's layout record. The layout is stored as
 * XML that GetSettingXml reads by node position and GetUserSettingXml writes in the same order, so
 * the two must change together. The page, list and export handlers each turn the hid_sel filter
 * into the same SQL conditions over VW_WMS_OUT_TOTAL.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;//加载实体类
using System.Xml;
using CalbeRo.EntityDA;//加载底层类
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.WebSearchEngine;//加载搜索引擎类
using CalbeRo.TemplateManger;

namespace CalbeRo.WMS
{
    public class VwWmsOutTotalListGridSource :System.Web.UI.Page
    {
        /// <summary>
        /// Set from Session["USERID"] in Page_Load before any handler runs; every layout lookup
        /// depends on it.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with strUserID to pick this grid's stored layout record.
        /// </summary>
        private string strType = "51";
        public string strgids = "";

        /// <summary>
        /// Page number and rows per page from cur_page and show_page; both stay 0 when the
        /// parameters are absent.
        /// </summary>
        int iCurrentPage;
        int iShowPage;
        /// <summary>
        /// The handle value, trimmed and lowercased, so handle names match regardless of case.
        /// </summary>
        string strHandle;
        string strOldHeader;
        string strNewHeader;
        /// <summary>
        /// Raw hid_sel filter text; null means no filtering at all, while an empty or blank value
        /// makes every query return nothing.
        /// </summary>
        public string strSearch;//查询数据

        #region 加载页面
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is handed to the error page and no handler writes
            // anything.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            #region 获取querystring
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page
                // fails the whole request.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["hid_sel"] != null)
            {
                this.strSearch = Request.QueryString["hid_sel"].ToString();
            }
            #endregion

            string valid = "";
            // The handlers are separate if tests, but their values are distinct, so at most one
            // runs per request; an unknown handle writes nothing.
            if (this.strHandle != null)
            {
                if (this.strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        valid = "-2";
                    }
                }
                //获取请求
                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Replies with the layout JSON, or -3 when the user has no saved layout.
                    Response.Write(GetUserSettingJson());
                }
                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    // Replies with the count of grouped rows that the list handler pages through.
                    Response.Write(GetPageInfo().ToString());
                }
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    // Replies with one page of rows; unless both page numbers are positive the
                    // rows array is empty.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null
                        && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding enc = new UnicodeEncoding();
                        strOldHeader = enc.GetString(enc.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = enc.GetString(enc.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 means one of the two header parameters is missing.
                        Response.Write("-1");
                    }
                }
                if (this.strHandle.Trim().ToLower().Equals("excel"))
                {
                    SeaExportInfoDA dal = new SeaExportInfoDA();
                    string sql = "";
                    if (this.strSearch != null)
                    {
                        if (!this.strSearch.Trim().Equals(""))
                        {
                            // Filter parsing, repeated word for word in GetPageInfo and
                            // GetLogContent: braces and brackets are stripped, the rest is split
                            // on commas into key:value pairs, and quotes are removed from keys and
                            // values. For {"cus":"ABC","chargeunit":"KG"} this yields AND
                            // CUSTOMERNAME LIKE '%ABC%' AND CHARGEUNIT = 'KG'. Only the text
                            // between the first and second colon of a pair is used, and a comma
                            // inside a value starts a new pair.
                            string temp = this.strSearch;
                            temp = temp.Replace("{", "");
                            temp = temp.Replace("}", "");
                            temp = temp.Replace("[", "");
                            temp = temp.Replace("]", "");
                            string[] json = temp.Split(',');//分割成各个属性
                            for (int i = 0; i < json.Length; i++)
                            {
                                string[] att = json[i].Split(':');//字段
                                // Pieces without a colon, such as the tail of a value that
                                // contained a comma, are skipped.
                                if (att.Length < 2) continue;
                                // Doubles single quotes so the value stays inside the quoted SQL
                                // literal it is formatted into.
                                att[1] = att[1].Replace("'", "''");
                                if (!att[1].Replace("\"", "").Trim().Equals(""))
                                {
                                    // Keys other than these four are ignored, and so are blank
                                    // values; a repeated key adds its condition again.
                                    switch (att[0].Replace("\"", ""))
                                    {
                                        case "btime2":
                                            // Style 120 cut to 10 characters leaves the yyyy-mm-dd
                                            // part of DODATE, so the bound is compared as text and
                                            // includes the boundary day.
                                            sql += string.Format(" AND convert(char(10),DODATE,120) >= '{0}' ", att[1].Replace("\"", ""));
                                            break;
                                        case "etime2":
                                            sql += string.Format(" AND convert(char(10),DODATE,120) <= '{0}' ", att[1].Replace("\"", ""));
                                            break;
                                        case "cus":
                                            sql += string.Format(" AND CUSTOMERNAME LIKE '%{0}%'", att[1].Replace("\"", ""));
                                            break;
                                        case "chargeunit":
                                            sql += string.Format(" AND CHARGEUNIT = '{0}'", att[1].Replace("\"", ""));
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //如果没有条件那么默认无法搜索出任何值
                            sql = " and 1<0";
                        }
                    }

                    //导出所有的数据
                    string strGroup = strGroup = string.Format(" ORDER BY {0}{1}{2}", "CUSTOMERNAME", ",GOODSNAME", ",DODATE_OUT");
                    // The first part groups the filtered rows by customer, goods and charge unit
                    // and sums both quantity columns; the union adds one grand-total row labelled
                    // 总计 under the same filter, and the final ORDER BY sorts the combined set.
                    // UNION also removes exact duplicate rows between the two parts.
                    string strSql = "SELECT CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL,CHARGEUNIT FROM VW_WMS_OUT_TOTAL where 1>0 " + sql + " group by CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT union "
                        + "SELECT '总计','','','',NULL,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL,'' FROM VW_WMS_OUT_TOTAL where 1>0 " + sql + " ORDER BY CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT";
                    // The reply is the SQL text itself, not its results.
                    Response.Write(strSql);
                }
            }
            else
            {
                valid = "-1";
            }
        }
        #endregion

        #region 更新表头
        /// <summary>
        /// Renames the first column whose description equals tempOldHeader, then writes the whole
        /// layout back as XML. Returns -3 when the user has no layout or its GID is null, otherwise
        /// whatever UpdateUserSetting returns; when no description matches, the unchanged layout is
        /// still saved.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int result = 0;
            UserSettingDA us = new UserSettingDA();
            CalbeRo.Models.UserSettingEntity u = us.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity g = null;
            if (u != null)
            {
                if (u.GID != null)
                {
                    g = GetSettingXml(u.Xml);
                    foreach (CalbeRo.Models.GridColumnEntity c in g.Columns)
                    {
                        // The comparison is exact and case-sensitive, and break stops at the first
                        // match, so of several columns sharing a description only the earliest is
                        // renamed.
                        if (c.Description.Equals(tempOldHeader))
                        {
                            c.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serializing rebuilds every node, so a stored column that lacked a visible
                    // node gains one holding whatever VisibleState held.
                    u.Xml = GetUserSettingXml(g).OuterXml;
                    result = us.UpdateUserSetting(u);
                }
                else
                {
                    result = -3;
                }
            }
            else
            {
                result = -3;
            }
            return result;
        }
        #endregion

        #region 获取配置信息
        /// <summary>
        /// Builds {"show":PagePreCount,"columns":[...]} by hand, each column carrying name,
        /// description, index, width and visible; -3 is returned for a missing layout or a null
        /// GID.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA us = new UserSettingDA();
            CalbeRo.Models.UserSettingEntity u = us.GetUserSettingByUserIDType(strUserID, strType);
            CalbeRo.Models.GridEntity g = null;

            StringBuilder strJson = new StringBuilder();
            if (u != null)
            {
                if (u.GID != null)
                {
                    g = GetSettingXml(u.Xml);
                    strJson.Append("{");
                    strJson.Append("\"show\":" + g.PagePreCount + ",");

                    strJson.Append("\"columns\":");
                    int i = 0;
                    StringBuilder strColumns = new StringBuilder();
                    // Emits columns in Index order rather than stored order: pass i looks for the
                    // first column whose Index equals i. For indexes 2, 0, 1 the output is 0, 1,
                    // 2; a column whose Index is negative or not below the column count is never
                    // emitted, and of two columns sharing an index only the first appears.
                    while (i < g.Columns.Count)
                    {
                        foreach (CalbeRo.Models.GridColumnEntity c in g.Columns)
                        {
                            if (c.Index == i)
                            {
                                StringBuilder strColumn = new StringBuilder();
                                strColumn.Append("{\"name\":\"" + c.Name + "\",");
                                // Only the description goes through JavaScriptStringEncode; the
                                // numbers are written bare.
                                strColumn.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(c.Description) + "\",");
                                strColumn.Append("\"index\":" + c.Index.ToString() + ",");
                                strColumn.Append("\"width\":" + c.Width.ToString() + ",");
                                strColumn.Append("\"visible\":" + c.VisibleState.ToString());
                                strColumns.Append(strColumn.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strcolsss = strColumns.ToString().Trim();
                    // Drops the trailing comma left by the last column; with no emitted columns
                    // the array is just [].
                    if (strcolsss.EndsWith(","))
                    {
                        strcolsss = strcolsss.Substring(0, strcolsss.Length - 1);
                    }
                    strcolsss = "[" + strcolsss + "]";
                    strJson.Append(strcolsss);
                    strJson.Append("}");
                }
                else
                {
                    strJson.Append("-3");
                }
            }
            else
            {
                strJson.Append("-3");
            }
            return strJson.ToString();
        }
        #endregion

        #region 根据XML获取配置实体类
        /// <summary>
        /// Reads the layout XML strictly by position: under the first node come GID, userid,
        /// create-time, columns, group-by and page, and each column holds name, description, index,
        /// width and an optional fifth visible node. Node names are never checked, so the order
        /// written by GetUserSettingXml is what keeps the two in step, and a leading XML
        /// declaration would shift every index. Any parse or format error is rethrown to the
        /// caller.
        /// </summary>
        private CalbeRo.Models.GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            CalbeRo.Models.GridEntity g = new CalbeRo.Models.GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                g.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                g.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // create-time was written with DateTime.ToString(), so parsing it relies on the
                // same culture being in effect.
                g.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<CalbeRo.Models.GridColumnEntity> l = new List<CalbeRo.Models.GridColumnEntity>();
                int intColumns = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intColumns; i++)
                {
                    CalbeRo.Models.GridColumnEntity c = new CalbeRo.Models.GridColumnEntity();
                    c.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    c.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    c.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    c.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column with only four child nodes leaves VisibleState at its default.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        c.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    l.Add(c);
                }
                g.Columns = l;
                g.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page node's first child is the default page size and its second is the size
                // sent to the client as show.
                g.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                g.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }

            return g;
        }
        #endregion

        #region 获取记录总数
        /// <summary>
        /// Counts the groups, not the underlying rows, by wrapping the same grouped query in
        /// count(*); the filter rules match the list and export handlers exactly, so the count
        /// agrees with the pages GetLogContent returns.
        /// </summary>
        private int GetPageInfo()
        {
            T_ALL_DA dal = new T_ALL_DA();
            string sql = "";
            if (this.strSearch != null)
            {
                if (!this.strSearch.Trim().Equals(""))
                {
                    string temp = this.strSearch;
                    temp = temp.Replace("{", "");
                    temp = temp.Replace("}", "");
                    temp = temp.Replace("[", "");
                    temp = temp.Replace("]", "");
                    string[] json = temp.Split(',');//分割成各个属性
                    for (int i = 0; i < json.Length; i++)
                    {
                        string[] att = json[i].Split(':');//字段
                        if (att.Length < 2) continue;
                        att[1] = att[1].Replace("'", "''");
                        if (!att[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (att[0].Replace("\"", ""))
                            {
                                case "btime2":
                                    sql += string.Format(" AND convert(char(10),DODATE,120) >= '{0}' ", att[1].Replace("\"", ""));
                                    break;
                                case "etime2":
                                    sql += string.Format(" AND convert(char(10),DODATE,120) <= '{0}' ", att[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    sql += string.Format(" AND CUSTOMERNAME LIKE '%{0}%'", att[1].Replace("\"", ""));
                                    break;
                                case "chargeunit":
                                    sql += string.Format(" AND CHARGEUNIT = '{0}'", att[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    //如果没有条件那么默认无法搜索出任何值
                    sql = " and 1<0";
                }
            }

            string strQuerySql = "select count(*) num from (SELECT CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL,CHARGEUNIT FROM VW_WMS_OUT_TOTAL where 1>0 " + sql + " group by CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT) as a";
            // The count comes back as text and is parsed; int.Parse throws if it is not a number.
            int intNum = int.Parse(dal.GetStrSQL("num", strQuerySql));
            return intNum;
        }
        #endregion

        #region 获取当前页日志
        /// <summary>
        /// Takes the page numbers from the iCurrentPage and iShowPage fields and returns rows as
        /// {rows:[{id:"...",data:["0",...]}]} with unquoted keys. Each row's id is NID, the
        /// concatenation of the six grouping columns, and data holds a constant "0" followed by the
        /// remaining selected columns in query order.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            SeaExportInfoDA dal = new SeaExportInfoDA();
            DataTable dt;
            string sql = "";
            string strCurTop = "";
            string strNotTop = "";

            if (this.strSearch != null)
            {
                if (!this.strSearch.Trim().Equals(""))
                {
                    string temp = this.strSearch;
                    temp = temp.Replace("{", "");
                    temp = temp.Replace("}", "");
                    temp = temp.Replace("[", "");
                    temp = temp.Replace("]", "");
                    string[] json = temp.Split(',');//分割成各个属性
                    for (int i = 0; i < json.Length; i++)
                    {
                        string[] att = json[i].Split(':');//字段
                        if (att.Length < 2) continue;
                        att[1] = att[1].Replace("'", "''");
                        if (!att[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (att[0].Replace("\"", ""))
                            {
                                case "btime2":
                                    sql += string.Format(" AND convert(char(10),DODATE,120) >= '{0}' ", att[1].Replace("\"", ""));
                                    break;
                                case "etime2":
                                    sql += string.Format(" AND convert(char(10),DODATE,120) <= '{0}' ", att[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    sql += string.Format(" AND CUSTOMERNAME LIKE '%{0}%'", att[1].Replace("\"", ""));
                                    break;
                                case "chargeunit":
                                    sql += string.Format(" AND CHARGEUNIT = '{0}'", att[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    //如果没有条件那么默认无法搜索出任何值
                    sql = " and 1<0";
                }
            }
            string strQuerySql = "";
            if (this.iCurrentPage > 0 && this.iShowPage > 0)
            {
                if (this.iCurrentPage == 1)
                {
                    // Page 1 needs no exclusion, so it simply takes the first iShowPage groups in
                    // the sort order.
                    strQuerySql = string.Format("SELECT {0} CUSTOMERNAME+GOODSNAME+GOODSSTANDARD+GOODSGRADE+convert(varchar, GOODSSLICE)+CHARGEUNIT as NID,CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL,CHARGEUNIT FROM VW_WMS_OUT_TOTAL where 1>0 " + sql + " group by CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT ORDER BY CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT", "top " + this.iShowPage);
                }
                else
                {
                    // Later pages skip earlier groups by NID: with 20 per page on page 3, the
                    // inner query takes the first 40 NIDs and the outer query the next 20 groups
                    // not among them, rows 41 to 60. Both queries must use the same filter and
                    // ORDER BY, or the skipped set would not match the earlier pages.
                    strNotTop = "top " + (this.iShowPage * (this.iCurrentPage - 1));
                    strCurTop = "top " + this.iShowPage;
                    strQuerySql = string.Format("select {0} NID,CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,GOODSPACKPFSL,GOODSPFSL,CHARGEUNIT from (SELECT CUSTOMERNAME+GOODSNAME+GOODSSTANDARD+GOODSGRADE+convert(varchar, GOODSSLICE)+CHARGEUNIT as NID,CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,isnull(sum(GOODSPACKPFSL),0) as GOODSPACKPFSL,isnull(sum(GOODSPFSL),0) as GOODSPFSL,CHARGEUNIT FROM VW_WMS_OUT_TOTAL where 1>0 " + sql + " group by CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT ) as a WHERE NID NOT IN (SELECT {1} CUSTOMERNAME+GOODSNAME+GOODSSTANDARD+GOODSGRADE+convert(varchar, GOODSSLICE)+CHARGEUNIT as NID FROM VW_WMS_OUT_TOTAL WHERE 1>0 " + sql + " group by CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT ORDER BY CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT) ORDER BY CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,CHARGEUNIT", strCurTop, strNotTop);
                }
            }
            else
            {
                // Returns no rows but still yields a table, so the JSON below has an empty rows
                // array.
                strQuerySql = "SELECT NID,CUSTOMERNAME,GOODSNAME,GOODSSTANDARD,GOODSGRADE,GOODSSLICE,GOODSPACKPFSL,GOODSPFSL,CHARGEUNIT FROM VW_WMS_OUT_TOTAL where 1<0 ";
            }
            dt = dal.GetExcuteSql(strQuerySql).Tables[0];

            //输出结果
            StringBuilder recinfoTemp = new StringBuilder();
            recinfoTemp.Append("{");
            recinfoTemp.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 is NID and becomes the row id; the data loop starts at column 1.
                recinfoTemp.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                recinfoTemp.Append("data:[");
                recinfoTemp.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strTemp = dt.Rows[i][j].ToString();
                    // Backslashes are doubled before quotes are escaped, because the other order
                    // would double the backslash added in front of each quote. For a"b\c the cell
                    // becomes a\"b\\c.
                    strTemp = strTemp.Replace("\\", "\\\\");
                    strTemp = strTemp.Replace("\"", "\\\"");
                    // Spaces become a full-width comma and CRLF a full-width full stop, so cell
                    // text never carries those characters.
                    strTemp = strTemp.Replace(" ", "，");
                    strTemp = strTemp.Replace("\r\n", "。");
                    // Commas go between cells and between rows but not after the last one, so no
                    // trailing comma is written.
                    if (j == dt.Columns.Count - 1)
                    {
                        recinfoTemp.Append("\"" + strTemp + "\"");
                    }
                    else
                    {
                        recinfoTemp.Append("\"" + strTemp + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    recinfoTemp.Append("]}");
                }
                else
                {
                    recinfoTemp.Append("]},");
                }
            }
            recinfoTemp.Append("]");
            recinfoTemp.Append("}");
            return recinfoTemp.ToString();
        }
        #endregion

        #region 保存布局
        /// <summary>
        /// Writes the layout in exactly the node order GetSettingXml reads back, always including
        /// visible; no XML declaration is added, so the root is the document's first node.
        /// </summary>
        private XmlDocument GetUserSettingXml(CalbeRo.Models.GridEntity gridEntity)
        {
            XmlDocument userSettingXml = new XmlDocument();
            //创建根节点
            XmlElement userSettingEle = userSettingXml.CreateElement("user-settings");
            XmlElement gridIDEle = userSettingXml.CreateElement("GID");
            gridIDEle.InnerText = gridEntity.GID;
            userSettingEle.AppendChild(gridIDEle);
            XmlElement userIDEle = userSettingXml.CreateElement("userid");
            userIDEle.InnerText = gridEntity.UserID;
            userSettingEle.AppendChild(userIDEle);
            XmlElement createTimeEle = userSettingXml.CreateElement("create-time");
            // Uses the current culture's format; GetSettingXml parses it back with DateTime.Parse.
            createTimeEle.InnerText = gridEntity.CreateTime.ToString();
            userSettingEle.AppendChild(createTimeEle);

            //列配置节点
            XmlElement columnsEle = userSettingXml.CreateElement("columns");
            foreach (CalbeRo.Models.GridColumnEntity c in gridEntity.Columns)
            {
                XmlElement columnEle = userSettingXml.CreateElement("column");
                XmlElement columnNameEle = userSettingXml.CreateElement("name");
                columnNameEle.InnerText = c.Name;
                columnEle.AppendChild(columnNameEle);

                XmlElement columnDescriptionEle = userSettingXml.CreateElement("description");
                columnDescriptionEle.InnerText = c.Description;
                columnEle.AppendChild(columnDescriptionEle);

                XmlElement columnIndexEle = userSettingXml.CreateElement("index");
                columnIndexEle.InnerText = c.Index.ToString();
                columnEle.AppendChild(columnIndexEle);

                XmlElement columnWidthEle = userSettingXml.CreateElement("width");
                columnWidthEle.InnerText = c.Width.ToString();
                columnEle.AppendChild(columnWidthEle);

                XmlElement columnVisibleEle = userSettingXml.CreateElement("visible");
                columnVisibleEle.InnerText = c.VisibleState.ToString();
                columnEle.AppendChild(columnVisibleEle);
                columnsEle.AppendChild(columnEle);
            }
            userSettingEle.AppendChild(columnsEle);

            //分组设置节点
            XmlElement groupbyEle = userSettingXml.CreateElement("group-by");
            groupbyEle.InnerText = gridEntity.GroupBy;
            userSettingEle.AppendChild(groupbyEle);

            //页数设置节点
            XmlElement pageEle = userSettingXml.CreateElement("page");
            XmlElement pageDefaultEle = userSettingXml.CreateElement("page-default");
            pageDefaultEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageEle.AppendChild(pageDefaultEle);
            XmlElement pagePreEle = userSettingXml.CreateElement("page-pre");
            pagePreEle.InnerText = gridEntity.PagePreCount.ToString();
            pageEle.AppendChild(pagePreEle);
            userSettingEle.AppendChild(pageEle);

            userSettingXml.AppendChild(userSettingEle);
            return userSettingXml;
        }
        #endregion

        #region 根据选项获取sql语句
        /// <summary>
        /// 查询选项类型
        /// </summary>
        /// <param name="tempOption"></param>
        /// <returns></returns>
        private string GetOption(string tempOption, ArrayList tempList, string tempCondition)
        {
            string strOption = "";
            // Joins one condition to the next with AND for option 1 or OR for option 2, bracketing
            // it when the last entry of tempList is a different option. With tempList ending in 1,
            // option 2 and condition A=1 give " (A=1) OR "; an empty list never brackets, and any
            // other option returns an empty string.
            switch (tempOption)
            {
                case "1":
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "1")
                        {
                            strOption = " (" + tempCondition + ") AND ";
                        }
                        else
                        {
                            strOption = tempCondition + " AND ";
                        }
                    }
                    else
                    {
                        strOption = tempCondition + " AND ";
                    }
                    break;
                case "2":
                    if (tempList.Count > 0)
                    {
                        if (tempList[tempList.Count - 1].ToString().Trim() != "2")
                        {
                            strOption = " (" + tempCondition + ") OR ";
                        }
                        else
                        {
                            strOption = tempCondition + " OR ";
                        }
                    }
                    else
                    {
                        strOption = tempCondition + " OR ";
                    }
                    break;
            }
            return strOption;
        }
        /// <summary>
        /// 获取操作符
        /// </summary>
        private string GetEqual(string tempEqual)
        {
            string strEqual = "";
            // Maps an operator token to a SQL comparison with a {0} slot for the value. The tokens
            // for < and > are written as &lt and &gt without semicolons; in and notin become LIKE
            // and NOT LIKE, so any wildcards must already be in the value; null and notnull carry
            // no slot, and an unknown token gives an empty string.
            switch (tempEqual)
            {
                case "=":
                    strEqual = " = {0} ";
                    break;
                case "&lt":
                    strEqual = " < {0} ";
                    break;
                case "&gt":
                    strEqual = " > {0} ";
                    break;
                case "in":
                    strEqual = " LIKE {0} ";
                    break;
                case "notin":
                    strEqual = " NOT LIKE {0} ";
                    break;
                case "null":
                    strEqual = " IS NULL ";
                    break;
                case "notnull":
                    strEqual = " IS NOT NULL ";
                    break;
                case "&gt=":
                    strEqual = " >= {0} ";
                    break;
                case "&lt=":
                    strEqual = " <= {0} ";
                    break;
            }
            return strEqual;
        }
        #endregion
    }
}
