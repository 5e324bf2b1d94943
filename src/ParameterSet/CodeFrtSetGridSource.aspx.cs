/*
 * Serves data for a client grid over the code_frt table, choosing the action from the handle query
 * value. "setting" writes the user's saved column layout as JSON, "page" writes the count of
 * matching rows, and "list" writes one page of rows. "rename" changes one column caption in the
 * saved layout and writes the update result. An optional FRTCNAME filter becomes a SQL fragment
 * stored in ViewState["hid_sel"] and appended to every query. The layout is a per-user XML
 * document fetched through UserSettingDA by user ID and strType; GetSettingXml parses it,
 * GetSqlDataIndex uses it to order list columns, and GetUserSettingXml writes it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Xml;
using System.Text;

namespace CalbeRo.ParameterSet
{
    public partial class CodeFrtSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the session before any handler runs; every layout lookup is keyed on it.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Passed with the user ID to pick this grid's saved layout from the user settings.
        /// </summary>
        private string strType = "37";
        /// <summary>
        /// Both paging values stay 0 when their keys are absent, which sends GetLogContent down the
        /// unpaged branch and returns every matching row.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;

        /// <summary>
        /// The unescaped query text is encoded to UTF-16 bytes and decoded back with this encoder
        /// before use.
        /// </summary>
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        private string strOldHeader;
        private string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                // The handle is trimmed and lowercased here, so "LIST" and " list " select the
                // same handler.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page or show_page, so such a request fails
                // before any handler writes output.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is reset on every request, so it comes only from this request's query
            // string.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["FRTCNAME"] != null && Request.QueryString["FRTCNAME"].ToString().Trim() != "")
            {
                // Regex.Unescape turns escape sequences such as \t into characters, and single
                // quotes are doubled. For FRTCNAME=ab the fragment becomes " and ([FRTCNAME] like
                // '%ab%' or FRT like '%ab%')", matching either column by substring.
                string strfrt = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["FRTCNAME"].ToString().Trim()))).Replace("'", "''");
                this.ViewState["hid_sel"] += " and ([FRTCNAME] like '%" + strfrt + "%' or FRT like '%" + strfrt + "%')";
            }

            string strResultValue = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResultValue = "-2";
                    }
                }
                // The handlers are separate if tests that each write to the response, and only
                // "rename" returns explicitly.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both old_header and new_header are required; otherwise "-1" is written. Both
                    // are unescaped the same way as the filter, and the integer result of
                    // UpdateColumnHeader is written as text.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                    return;
                }
            }
            else
            {
                // With no handle, nothing is written and the response is empty.
                strResultValue = "-1";
                return;
            }
        }

        /// <summary>
        /// Loads the user's layout and replaces the caption of the first column whose description
        /// exactly equals the old header. It then serializes the layout through GetUserSettingXml
        /// and saves it with UpdateUserSetting, returning that call's result. If no setting or no
        /// GID exists, it returns -3. When no caption matches, the unchanged layout is still saved.
        /// </summary>
        private int UpdateColumnHeader(String tempOldHeader, String tempNewHeader)
        {
            int iResult = 0;
            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSetting.Xml);
                    foreach (Models.GridColumnEntity gc in gridEntity.Columns)
                    {
                        if (gc.Description.Equals(tempOldHeader))
                        {
                            gc.Description = tempNewHeader;
                            break;
                        }
                    }
                    userSetting.Xml = this.GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSetting);
                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }
            return iResult;
        }

        /// <summary>
        /// Produces {"show":PagePreCount,"columns":[...]}. Each column entry carries name,
        /// description, index, width and visible, with the text fields escaped by
        /// JavaScriptStringEncode. When the user has no saved layout, the response is the bare text
        /// -3.
        /// </summary>
        private String GetUserSettingJson()
        {
            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;
            StringBuilder jsonBuilder = new StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSetting.Xml);

                    jsonBuilder.Append("{");
                    jsonBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    jsonBuilder.Append("\"columns\":");

                    int index = 0;
                    StringBuilder sbJsonColumns = new StringBuilder();
                    // The outer loop walks index values from 0 to Count-1 and emits the first
                    // column carrying each value. Stored indexes 2,0,1 therefore come out in order
                    // 0,1,2. A column whose index is outside that range, or that repeats an
                    // earlier index, is left out.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (Models.GridColumnEntity gc in gridEntity.Columns)
                        {
                            if (gc.Index == index)
                            {
                                StringBuilder sbJsonTemp = new StringBuilder();
                                sbJsonTemp.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gc.Name) + "\",");
                                sbJsonTemp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gc.Description) + "\",");
                                sbJsonTemp.Append("\"index\":" + gc.Index.ToString() + ",");
                                sbJsonTemp.Append("\"width\":" + gc.Width.ToString() + ",");
                                sbJsonTemp.Append("\"visible\":" + gc.VisibleState.ToString());
                                sbJsonColumns.Append(sbJsonTemp.ToString() + "},");

                                break;
                            }
                        }
                        index++;
                    }
                    // Commas are written after every entry and the last one is trimmed off, so a
                    // layout with no columns yields "columns":[].
                    string strColumns = sbJsonColumns.ToString().Trim();
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }
                    strColumns = "[" + strColumns + "]";

                    jsonBuilder.Append(strColumns);

                    jsonBuilder.Append("}");

                }
                else
                {
                    jsonBuilder.Append("-3");
                }
            }
            else
            {
                jsonBuilder.Append("-3");
            }
            return jsonBuilder.ToString();
        }

        /// <summary>
        /// Reads the layout by node position, not by element name. The root's children are 0 GID, 1
        /// userid, 2 create-time, 3 columns, 4 group-by and 5 page (holding page-default, then
        /// page-pre). Each column's children are name, description, index, width and visible. This
        /// is the same order GetUserSettingXml writes; a missing node or a non-numeric number
        /// throws.
        /// </summary>
        private Models.GridEntity GetSettingXml(String strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while it loads.
            xmlDoc.XmlResolver = null;
            Models.GridEntity gridEntity = new Models.GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse reads create-time with the current culture, matching the
                // DateTime.ToString used when GetUserSettingXml writes it.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<Models.GridColumnEntity> GridColumnEntities = new List<Models.GridColumnEntity>();
                int columnsCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnsCount; i++)
                {
                    Models.GridColumnEntity gridColumnEntity = new Models.GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    GridColumnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = GridColumnEntities;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }
        /// <summary>
        /// Builds a filtered COUNT(*) query and returns whatever number GetPageTotal gives for it.
        /// string.Format has no placeholders here, so the text passes through unchanged.
        /// </summary>
        private int GetPageInfo()
        {
            EntityDA.LogDA log = new EntityDA.LogDA();
            StringBuilder log_content = new StringBuilder();
            string strpage_sel = string.Format("SELECT COUNT(*) FROM code_frt WHERE 1=1 "+this.ViewState["hid_sel"].ToString().Trim() + "","");
            int iCount = log.GetPageTotal(strpage_sel);
            return iCount;
        }
        /// <summary>
        /// Page 1 selects the top N rows by FRT. Page p above 1 excludes the FEIDs of the first
        /// N*(p-1) filtered rows in FRT order and takes the top N of the rest; for N=20 and p=3 it
        /// skips 40 rows and returns rows 41 to 60. Without positive paging values, all filtered
        /// rows are returned.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            EntityDA.LogDA log = new EntityDA.LogDA();
            StringBuilder log_content = new StringBuilder();

            string strSel = "";
            string strTopCount = "";
            string strExceptTopCount = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSel = string.Format("SELECT {0} FEID,FRT,FRTCNAME,EDICODE FROM code_frt WHERE 1=1 "+this.ViewState["hid_sel"].ToString().Trim()+ " ORDER BY FRT "
                        ,
                        "top " + tempShowPage
                    );
                }
                else
                {
                    strExceptTopCount = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopCount = "top " + tempShowPage;
                    // The filter appears in both the exclusion subquery and the outer query, so
                    // the skipped rows are counted within the filtered set.
                    strSel = string.Format("SELECT FEID,FRT,FRTCNAME,EDICODE FROM (SELECT {1} * FROM code_frt WHERE FEID NOT IN (SELECT {0} FEID FROM code_frt where 1=1 "+this.ViewState["hid_sel"].ToString().Trim()+ " ORDER BY FRT) "+this.ViewState["hid_sel"].ToString().Trim()+ " ORDER BY FRT) AS A", strExceptTopCount, strTopCount);
                }
            }
            else
            {
                strSel = " SELECT FEID,FRT,FRTCNAME,EDICODE FROM code_frt WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim()+ " ORDER BY FRT";

            }

            // The rows are reordered to the user's layout before output, with FEID kept as column
            // 0 so it becomes each row's id. The output has the form
            // {rows:[{id:"...",data:["...",...]}]} with unquoted keys.
            DataTable dtLogContent = this.GetSqlDataIndex(log.GetExcuteSql(strSel).Tables[0]);
            log_content.Append("{");

            log_content.Append("rows:[");
            // Commas are written only between elements, so zero rows yields {rows:[]}.
            for (int i = 0; i < dtLogContent.Rows.Count; i++)
            {
                log_content.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtLogContent.Rows[i][0].ToString()) + "\",");

                log_content.Append("data:[");
                for (int n = 1; n < dtLogContent.Columns.Count; n++)
                {
                    if (n == dtLogContent.Columns.Count - 1)
                    {
                        log_content.Append("\"" + HttpUtility.JavaScriptStringEncode(dtLogContent.Rows[i][n].ToString()) + "\"");
                    }
                    else
                    {
                        log_content.Append("\"" + HttpUtility.JavaScriptStringEncode(dtLogContent.Rows[i][n].ToString()) + "\",");
                    }
                }
                if (i == dtLogContent.Rows.Count - 1)
                {
                    log_content.Append("]}");
                }
                else
                {
                    log_content.Append("]},");
                }
            }
            log_content.Append("]");
            log_content.Append("}");
            return log_content.ToString();
        }

        /// <summary>
        /// Runs the same filtered COUNT(*) query as GetPageInfo. It renders the result rows into a
        /// rows array whose elements hold an id taken from column 0, followed by userdata and data
        /// text built from the remaining columns.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            EntityDA.LogDA log = new EntityDA.LogDA();
            StringBuilder log_content = new StringBuilder();

            StringBuilder sbUserData = new StringBuilder();
            StringBuilder sbRows = new StringBuilder();

            string strpage_sel = string.Format("SELECT COUNT(*) FROM code_frt WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + "","");
            DataTable dt = log.GetExcuteSql(strpage_sel).Tables[0];
            log_content.Append("{"); //Start All
            log_content.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                log_content.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                //userdata:{}
                sbUserData.Append("userdata:{");
                //data:[]
                sbRows.Append("data:[");
                for (int n = 1; n < dt.Columns.Count; n++)
                {
                    if (n == dt.Columns.Count - 1)
                    {
                        sbUserData.Append("\"" + dt.Columns[n].ColumnName + "\":\"" + dt.Rows[i][n].ToString() + "\"");
                        sbRows.Append("\"" + dt.Rows[i][n].ToString() + "\"");

                    }
                    else
                    {
                        sbUserData.Append("\"" + dt.Columns[n].ColumnName + "\":\"" + dt.Rows[i][n].ToString() + "\",");
                        sbRows.Append("\"" + dt.Rows[i][n].ToString() + "\",");
                    }
                }
                sbUserData.Append("}");
                sbRows.Append("]");

                log_content.Append(sbUserData.ToString() + ",");
                log_content.Append(sbRows);
                if (i == dt.Rows.Count - 1)
                {
                    log_content.Append("}");
                }
                else
                {
                    log_content.Append("},");
                }

            }

            log_content.Append("]");
            log_content.Append("}"); //End All
            return log_content.ToString();
        }

        /// <summary>
        /// Builds a table containing FEID first, then the source columns named in the layout, in
        /// the layout's index order. For example, a layout with FRTCNAME at index 0, FRT at index 1
        /// and no EDICODE gives FEID, FRTCNAME, FRT. Source columns missing from the layout are
        /// dropped. Without a saved layout, the source table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {

            EntityDA.UserSettingDA userSettingDA = new EntityDA.UserSettingDA();
            Models.UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            Models.GridEntity gridEntity = null;
            StringBuilder jsonBuilder = new StringBuilder();
            DataTable dataTable = new DataTable();

            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSetting.Xml);
                    int index = 0;
                    StringBuilder sbJsonColumns = new StringBuilder();

                    // Copying column 0 first creates one row per source row, so later columns can
                    // be filled by row position.
                    dataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow dr = dataTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();

                        dataTable.Rows.Add(dr);
                    }

                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (Models.GridColumnEntity gc in gridEntity.Columns)
                        {
                            if (gc.Index == index)
                            {
                                // The search starts at 1 because column 0 has already been copied.
                                // A layout name that matches no source column adds nothing for
                                // that index.
                                for (int tempindex = 1; tempindex < tempTable.Columns.Count; tempindex++)
                                {
                                    if (tempTable.Columns[tempindex].ColumnName.Equals(gc.Name))
                                    {
                                        dataTable.Columns.Add(tempTable.Columns[tempindex].ColumnName, tempTable.Columns[tempindex].DataType);

                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Rows were added in source order, so row i here
                                            // corresponds to source row i.
                                            dataTable.Rows[i][tempTable.Columns[tempindex].ColumnName] = tempTable.Rows[i][tempTable.Columns[tempindex].ColumnName].ToString();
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
            return dataTable;
        }

        /// <summary>
        /// Writes the layout under a user-settings root, in exactly the element order GetSettingXml
        /// reads by position. Reordering or inserting elements here would shift what the reader
        /// takes from each position.
        /// </summary>
        private XmlDocument GetUserSettingXml(Models.GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userSettingElement = xmlDoc.CreateElement("user-settings");

            XmlElement GIDElement = xmlDoc.CreateElement("GID");
            GIDElement.InnerText = gridEntity.GID;
            userSettingElement.AppendChild(GIDElement);

            XmlElement userIDElement = xmlDoc.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            userSettingElement.AppendChild(userIDElement);

            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // The time is written with the current culture's format and is later read back with
            // DateTime.Parse.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingElement.AppendChild(createTimeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");

            foreach (Models.GridColumnEntity gc in gridEntity.Columns)
            {
                XmlElement gridColumnElement = xmlDoc.CreateElement("column");
                XmlElement gridColumnNameElement = xmlDoc.CreateElement("name");
                gridColumnNameElement.InnerText = gc.Name;

                gridColumnElement.AppendChild(gridColumnNameElement);
                XmlElement gridColumnDescriptionElement = xmlDoc.CreateElement("description");
                gridColumnDescriptionElement.InnerText = gc.Description;
                gridColumnElement.AppendChild(gridColumnDescriptionElement);

                XmlElement gridColumnIndexElement = xmlDoc.CreateElement("index");
                gridColumnIndexElement.InnerText = gc.Index.ToString();
                gridColumnElement.AppendChild(gridColumnIndexElement);
                XmlElement gridColumnWidthElement = xmlDoc.CreateElement("width");
                gridColumnWidthElement.InnerText = gc.Width.ToString();
                gridColumnElement.AppendChild(gridColumnWidthElement);

                XmlElement gridColumnVisibleStateElement = xmlDoc.CreateElement("visible");
                gridColumnVisibleStateElement.InnerText = gc.VisibleState.ToString();
                gridColumnElement.AppendChild(gridColumnVisibleStateElement);


                columnsElement.AppendChild(gridColumnElement);
            }
            userSettingElement.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingElement.AppendChild(groupByElement);

            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement pageDefaultElement = xmlDoc.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);
            XmlElement pagePreElement = xmlDoc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);

            userSettingElement.AppendChild(pageElement);

            // The root is attached after all its children are built. No XML declaration is added,
            // which keeps the root at ChildNodes[0], the position GetSettingXml reads.
            xmlDoc.AppendChild(userSettingElement);
            return xmlDoc;
        }
    }
}
