/*
 * Serves a grid of letter records from op_letter, answering plain-text requests chosen by the
 * handle query value instead of rendering a page. Page_Load checks the session user, turns the
 * user's visible-range code into a SQL fragment held in strRange, and then dispatches. The setting
 * handle returns the grid layout as JSON, page returns the count query result, list returns one
 * page of rows, and rename changes a column caption. The layout is stored as XML in a user setting
 * record keyed by user and strType. GetSettingXml and GetUserSettingXml read and write that XML by
 * element position, and GetSqlDataIndex uses it to reorder query columns before the list output.
 */
namespace CalbeRo.ZenmerioInfo
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Xml;

    public class SeaImportInfoBusinessGridSource : Page
    {
        /// <summary>
        /// Page number from cur_page, counted from 1; GetLogContent treats 1 as the first page and
        /// returns no rows for values below 1.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; zero or less makes GetLogContent return an empty row list.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased handle value that selects the response Page_Load writes; it stays null when
        /// the query has no handle.
        /// </summary>
        private string strHandle;
        public string strUserID;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Setting type key passed with the user ID to every UserSettingDA lookup, so all layout
        /// reads and writes in this page touch the same setting record.
        /// </summary>
        private string strType = "3";
        /// <summary>
        /// SQL fragment appended after each WHERE clause to limit rows to the user's visible range;
        /// Page_Load sets it before any query is built.
        /// </summary>
        string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID session value transfers to the error page and stops, so every
            // handler below can rely on strUserID being set.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page
                // fails the request instead of falling back to a default.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["strBSNO"] != null)
            {
                // Kept in ViewState only to carry the business number from here to the query
                // builders within this same request.
                this.ViewState["strBSNO"] = Request.QueryString["strBSNO"].ToString().Trim();
            }
            // The range code picks the filter: 0 adds none, and 1 to 3 limit BSNO to the list text
            // returned by the matching RangeDA call. That text is pasted inside IN( ), so it must
            // already be SQL list text. Code 4 or any other value adds 1<0, which matches no row.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(),"modSeaImportList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListDEPT(strUserID.Trim())+")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and BSNO in(" + RangeDA.GetSeaImportListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            // The checks are separate ifs, but strHandle holds one value, so at most one response
            // is written; an unknown or missing handle writes nothing.
            if (this.strHandle != null)
            {
                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    base.Response.Write(this.GetUserSettingJson());
                }
                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    base.Response.Write(this.GetPageInfo().ToString());
                }
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    base.Response.Write(this.GetLogContent(this.iShowPage, this.iCurrentPage));
                }
                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    if ((Request.QueryString["old_header"] != null) && (Request.QueryString["new_header"] != null))
                    {
                        // Regex.Unescape turns backslash escape sequences in the query value into
                        // characters; the UTF-16 encode and decode that follows gives back the
                        // same text for well-formed strings.
                        System.Text.UnicodeEncoding unicode = new UnicodeEncoding();
                        this.strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        base.Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        // -1 reports that one of the two header values is absent, while
                        // UpdateColumnHeader uses -3 for a missing setting, so the client can tell
                        // the two apart.
                        base.Response.Write("-1");
                    }
                }
            }
        }

        /// <summary>
        /// Renames a column caption and writes the whole layout back as XML. Returns -3 when the
        /// user has no setting record or its GID is null, otherwise the value from
        /// UpdateUserSetting. The layout is saved again even when no caption matches.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int flag = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = userSettingDA.GetUserSettingByUserIDType(this.strUserID,this.strType);
            GridEntity settingXml = null;
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    settingXml = this.GetSettingXml(userSettingByUserIDType.Xml);
                    foreach (GridColumnEntity column in settingXml.Columns)
                    {
                        // The match is exact and case-sensitive against the trimmed stored
                        // caption, and break stops at the first match, so with duplicate captions
                        // only the first in list order is renamed.
                        if (column.Description.Equals(tempOldHeader))
                        {
                            column.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serializing again through GetUserSettingXml keeps the element order that
                    // GetSettingXml reads by position, so the saved XML can be loaded again.
                    userSettingByUserIDType.Xml = this.GetUserSettingXml(settingXml).OuterXml;
                    flag = userSettingDA.UpdateUserSetting(userSettingByUserIDType);
                }
                else
                {
                    flag = -3;
                }
            }
            else
            {
                flag = -3;
            }
            return flag;
        }

        /// <summary>
        /// Produces {"show":n,"columns":[...]} from the stored layout, with show taken from
        /// PagePreCount, or the text -3 when there is no setting record or its GID is null.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = userSettingDA.GetUserSettingByUserIDType(this.strUserID,this.strType);
            GridEntity settingXml = null;
            StringBuilder builder = new StringBuilder();
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    settingXml = this.GetSettingXml(userSettingByUserIDType.Xml);
                    builder.Append("{");
                    builder.Append("\"show\":" + settingXml.PagePreCount.ToString() + ",");
                    builder.Append("\"columns\":");
                    int index = 0;
                    StringBuilder builder2 = new StringBuilder();
                    // Emits columns in ascending Index order by scanning the whole list once for
                    // each index from 0 to Count-1. Only the first column holding a given index is
                    // emitted, and indexes at or above Count are never reached. With three columns
                    // indexed 0, 2 and 5, the output holds only the columns for 0 and 2.
                    while (settingXml.Columns.Count > index)
                    {
                        using (System.Collections.Generic.IEnumerator<GridColumnEntity> enumerator = settingXml.Columns.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                GridColumnEntity current = enumerator.Current;
                                if (current.Index != index)
                                {
                                    continue;
                                }
                                StringBuilder builder3 = new StringBuilder();
                                builder3.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(current.Name) + "\",");
                                builder3.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(current.Description) + "\",");
                                builder3.Append("\"index\":" + current.Index.ToString() + ",");
                                builder3.Append("\"width\":" + current.Width.ToString() + ",");
                                builder3.Append("\"visible\":" + current.VisibleState.ToString());
                                builder2.Append(builder3.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }
                    // Removes the comma left after the last column object before wrapping the list
                    // in brackets; with no columns this gives [].
                    string str = builder2.ToString().Trim();
                    if (str.EndsWith(","))
                    {
                        str = str.Substring(0, str.Length - 1);
                    }
                    str = "[" + str + "]";
                    builder.Append(str);
                    builder.Append("}");
                }
                else
                {
                    builder.Append("-3");
                }
            }
            else
            {
                builder.Append("-3");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads the layout XML by child position only. The root must be the document's first child
        /// node, with no declaration or comment before it, and its children must come in the order
        /// gid, userid, create-time, columns, group-by, page. Within each column only the first
        /// four children are read: name, description, index, width. A missing node or a non-numeric
        /// index, width or page value throws, and the catch passes that exception on to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            GridEntity entity = new GridEntity();
            try
            {
                document.LoadXml(strXml);//load xml str
                entity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();//gid
                entity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();//user id
                entity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());//create time
                //columns
                System.Collections.Generic.IList<GridColumnEntity> list = new System.Collections.Generic.List<GridColumnEntity>();
                int count = document.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity item = new GridColumnEntity();
                    item.Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    item.Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    item.Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    item.Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    list.Add(item);
                }
                entity.Columns = list;
                entity.GroupBy = document.ChildNodes[0].ChildNodes[4].InnerText.Trim();//group by
                // The page element holds page-default and then page-pre, read as children 0 and 1.
                entity.DefaultPrePageCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());//default pre page count
                entity.PagePreCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());//pre page count
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return entity;
        }

        /// <summary>
        /// Builds a COUNT(*) over op_letter, limited to the request's strBSNO when one was given
        /// and always to strRange, and returns what LogDA.GetPageTotal yields for that query.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA lda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string tempSql = "";
            if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
            {
                // Single quotes are doubled so the business number stays a single SQL string
                // literal.
                tempSql = string.Format("SELECT COUNT(*) FROM op_letter where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' "+strRange);
            }
            else
            {
                tempSql = string.Format("SELECT COUNT(*) FROM op_letter where 1=1 "+strRange);
            }
            int pageTotal = lda.GetPageTotal(tempSql);
            return pageTotal;
        }

        /// <summary>
        /// Returns one page of letters as a JavaScript object literal, {rows:[{id:..,data:[..]}]},
        /// with unquoted keys. Paging uses TOP with a NOT IN subquery. The first page takes the top
        /// show rows by INPUTTIME descending. Later pages leave out the IDs of the first
        /// show*(cur-1) rows in that order and take the next show rows.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA lda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string tempSql = "";
            string tempTopCount = "";
            string tempOrderByCount = "";
            if ((tempShowPage > 0) && (tempCurPage > 0))
            {
                if (tempCurPage == 1)
                {
                    if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        tempSql = string.Format("SELECT {0} LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime FROM op_letter where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " ORDER BY INPUTTIME DESC", "top " + tempShowPage);
                    }
                }
                else
                {
                    // Example: show_page 20 and cur_page 3 give top 40 for the left-out IDs and
                    // top 20 for the returned rows, so rows 41 to 60 come back.
                    tempOrderByCount = "top " + (tempShowPage * (tempCurPage - 1));
                    tempTopCount = "top " + tempShowPage;
                    if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
                    {
                        // {0} is the count of rows to leave out and {1} the page size. The BSNO
                        // and strRange filters are repeated in the subquery, the middle query and
                        // the outer query, so every level works on the same set of rows.
                        tempSql = string.Format("SELECT LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime FROM (SELECT {1} * FROM op_letter WHERE LE_ID NOT IN (SELECT {0} LE_ID FROM op_letter where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " ORDER BY INPUTTIME DESC ) and BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange + " ORDER BY INPUTTIME DESC) AS A  where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange, tempOrderByCount, tempTopCount);
                    }
                }
            }
            else
            {
                // A page size or page number of zero or less yields a query whose 1>2 condition
                // returns the columns with no rows, which gives {rows:[]}.
                tempSql = string.Format("SELECT LE_ID,LETTERNAME,INPUTBY,INPUTTIME,UpdateTime FROM op_letter where 1>2 ");
            }
            // GetSqlDataIndex reorders and trims the columns to the user's layout, so data below
            // follows the layout order and column 0 stays LE_ID.
            DataTable table = GetSqlDataIndex(lda.GetExcuteSql(tempSql).Tables[0]);
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // The first column becomes the row id and all later columns go into data; the
                // last-index checks keep a comma from following the last value or the last row.
                builder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][0].ToString()) + "\",");
                builder.Append("data:[");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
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
        /// <summary>
        /// Builds rows in the same shape as GetLogContent, adding a userdata object keyed by column
        /// name; the text comes from the count query over the request's strBSNO and strRange.
        /// </summary>
        private string GetSeaImportInfoBusinessGridSource()
        {
            LogDA lda = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();

            string tempSql = "";
            if (this.ViewState["strBSNO"] != null && this.ViewState["strBSNO"].ToString().Trim() != "")
            {
                tempSql = string.Format("SELECT COUNT(*) FROM op_letter where BSNO='" + this.ViewState["strBSNO"].ToString().Trim().Replace("'", "''") + "' " + strRange);
            }
            DataTable table = lda.GetExcuteSql(tempSql).Tables[0];
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                builder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][0].ToString()) + "\",");
                builder2.Append("userdata:{");
                builder3.Append("data:[");
                for (int j = 1; j < table.Columns.Count; j++)
                {
                    if (j == (table.Columns.Count - 1))
                    {
                        builder2.Append("\"" + table.Columns[j].ColumnName + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                        builder3.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        builder2.Append("\"" + table.Columns[j].ColumnName + "\":\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                        builder3.Append("\"" + HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
                    }
                }
                builder2.Append("}");
                builder3.Append("]");
                builder.Append(builder2.ToString() + ",");
                builder.Append(builder3);
                if (i == (table.Rows.Count - 1))
                {
                    builder.Append("}");
                }
                else
                {
                    builder.Append("},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }
        /// <summary>
        /// Returns a new table holding the first query column, the row id, followed by the query
        /// columns named in the user's layout, in ascending layout Index. Layout columns with no
        /// matching query column, and query columns absent from the layout, are left out. When
        /// there is no setting record or its GID is null, the input table comes back unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = userSettingDA.GetUserSettingByUserIDType(this.strUserID,this.strType);
            GridEntity settingXml = null;
            StringBuilder builder = new StringBuilder();
            DataTable table = new DataTable();
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    settingXml = this.GetSettingXml(userSettingByUserIDType.Xml);
                    int index = 0;
                    StringBuilder builder2 = new StringBuilder();
                    // Rows are created here with only the id filled, so later column adds can
                    // write into table.Rows[j] at the same position j as in tempTable.
                    table.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow row = table.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        table.Rows.Add(row);
                    }
                    // Uses the same index scan as GetUserSettingJson, so only the first layout
                    // column for each index from 0 to Count-1 is used. Example: query columns
                    // LE_ID, LETTERNAME, INPUTBY, INPUTTIME, UpdateTime with INPUTTIME at layout
                    // index 0 and LETTERNAME at 1 give LE_ID, INPUTTIME, LETTERNAME.
                    while (settingXml.Columns.Count > index)
                    {
                        using (System.Collections.Generic.IEnumerator<GridColumnEntity> enumerator = settingXml.Columns.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                GridColumnEntity current = enumerator.Current;
                                if (current.Index != index)
                                {
                                    continue;
                                }
                                // Starts at 1 so the id column, already copied, is never matched
                                // against a layout name.
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(current.Name))
                                    {
                                        table.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Values are written as strings into a column created
                                            // with the source column's data type.
                                            table.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        index++;
                    }
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            return table;
        }

        /// <summary>
        /// Writes the layout under a user-settings root with its children in the order
        /// GetSettingXml reads by position. No declaration is added, so the root is the first child
        /// node; each column also gets a visible element after width.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument document = new XmlDocument();
            XmlElement node = document.CreateElement("user-settings");
            XmlElement element2 = document.CreateElement("gid");
            element2.InnerText = gridEntity.GID;
            node.AppendChild(element2);
            XmlElement element3 = document.CreateElement("userid");
            element3.InnerText = gridEntity.UserID;
            node.AppendChild(element3);
            XmlElement element4 = document.CreateElement("create-time");
            // CreateTime is written with DateTime.ToString here and read back with DateTime.Parse
            // in GetSettingXml.
            element4.InnerText = gridEntity.CreateTime.ToString();
            node.AppendChild(element4);
            XmlElement element5 = document.CreateElement("columns");
            foreach (GridColumnEntity columnSettingEntity in gridEntity.Columns)
            {
                XmlElement element6 = document.CreateElement("column");
                XmlElement element7 = document.CreateElement("name");
                element7.InnerText = columnSettingEntity.Name;
                element6.AppendChild(element7);
                XmlElement element8 = document.CreateElement("description");
                element8.InnerText = columnSettingEntity.Description;
                element6.AppendChild(element8);
                XmlElement element9 = document.CreateElement("index");
                element9.InnerText = columnSettingEntity.Index.ToString();
                element6.AppendChild(element9);
                XmlElement element10 = document.CreateElement("width");
                element10.InnerText = columnSettingEntity.Width.ToString();
                element6.AppendChild(element10);
                XmlElement element11 = document.CreateElement("visible");
                element11.InnerText = columnSettingEntity.VisibleState.ToString();
                element6.AppendChild(element11);
                element5.AppendChild(element6);
            }
            node.AppendChild(element5);
            XmlElement element12 = document.CreateElement("group-by");
            element12.InnerText = gridEntity.GroupBy;
            node.AppendChild(element12);
            XmlElement element13 = document.CreateElement("page");
            XmlElement element14 = document.CreateElement("page-default");
            element14.InnerText = gridEntity.DefaultPrePageCount.ToString();
            element13.AppendChild(element14);
            XmlElement element15 = document.CreateElement("page-pre");
            element15.InnerText = gridEntity.PagePreCount.ToString();
            element13.AppendChild(element15);
            node.AppendChild(element13);
            document.AppendChild(node);
            return document;
        }
    }
}
