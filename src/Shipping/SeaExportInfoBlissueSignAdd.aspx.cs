/*
 * Answers AJAX grid requests for op_seae bookings whose BSNO has an op_blissue row with one
 * BLSTATUS literal and no DElFLAG=0 row with a second BLSTATUS literal. Page_Load requires a
 * session user and then dispatches on the handle parameter: setting returns the user's column
 * layout as JSON, page returns a COUNT result, list returns one page of rows, and rename changes a
 * column caption in the stored layout. The layout is XML in a user-setting record keyed by the
 * session user and type "5"; GetSettingXml reads it by node position and GetUserSettingXml writes
 * it back in the same order. The strSel parameter is kept in ViewState and either means "all" or
 * is appended after "where 1=1" in every query.
 */
namespace CalbeRo.Shipping
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Data;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.UI;
    using System.Xml;

    public class SeaExportInfoBlissueSignGridSource : Page
    {
        /// <summary>
        /// One-based page number from cur_page; page 1 and later pages build different SQL in
        /// GetLogContent.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased handle value that selects the response in Page_Load.
        /// </summary>
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        public string strUserID = "";
        /// <summary>
        /// Setting type used for every user-setting lookup and update in this page.
        /// </summary>
        private string strType = "5";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Session["USERID"] != null)
            {
                this.strUserID = base.Session["USERID"].ToString().Trim();
            }
            else
            {
                // Every handler keys its lookups on strUserID, so nothing runs without a session
                // user; the return also covers the case where the transfer comes back.
                base.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (base.Request.QueryString["handle"] != null)
            {
                this.strHandle = base.Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (base.Request.QueryString["cur_page"] != null)
            {
                this.iCurrentPage = int.Parse(base.Request.QueryString["cur_page"].ToString().Trim());
            }
            if (base.Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(base.Request.QueryString["show_page"].ToString().Trim());
            }
            UnicodeEncoding encoding;
            if (base.Request.QueryString["strSel"] != null)
            {
                encoding = new UnicodeEncoding();
                this.ViewState["strSel"] = encoding.GetString(encoding.GetBytes(Regex.Unescape(base.Request.QueryString["strSel"].ToString().Trim())));
            }
            // The handle values are distinct, so at most one branch writes; an unknown handle
            // writes nothing.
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
                    if ((base.Request.QueryString["old_header"] != null) && (base.Request.QueryString["new_header"] != null))
                    {
                        encoding = new UnicodeEncoding();
                        this.strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(base.Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(base.Request.QueryString["new_header"].ToString())));
                        // Writes UpdateColumnHeader's result: -3 when no setting record exists,
                        // otherwise the value returned by UpdateUserSetting.
                        base.Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        // -1 tells the caller that old_header or new_header was missing.
                        base.Response.Write("-1");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the user's layout, renames the first column whose Description equals tempOldHeader
        /// exactly, and saves the rebuilt XML. If no column matches, the unchanged layout is still
        /// written back.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int num = 0;
            UserSettingDA eda = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = eda.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity settingXml = null;
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    settingXml = this.GetSettingXml(userSettingByUserIDType.Xml);
                    // The break means that when two columns share a caption, only the first is
                    // renamed.
                    foreach (GridColumnEntity entity2 in settingXml.Columns)
                    {
                        if (entity2.Description.Equals(tempOldHeader))
                        {
                            entity2.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole XML is regenerated from the parsed entity, so the stored text
                    // follows GetUserSettingXml's element order after any rename.
                    userSettingByUserIDType.Xml = this.GetUserSettingXml(settingXml).OuterXml;
                    num = eda.UpdateUserSetting(userSettingByUserIDType);
                }
                else
                {
                    num = -3;
                }
            }
            else
            {
                num = -3;
            }
            return num;
        }

        /// <summary>
        /// Produces {"show":PagePreCount,"columns":[...]} with each column's name, description,
        /// index, width and visible state, or the text -3 when the user has no setting record or
        /// its GID is null.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA eda = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = eda.GetUserSettingByUserIDType(this.strUserID, this.strType);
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
                    int num = 0;
                    StringBuilder builder2 = new StringBuilder();
                    // Emits columns sorted by Index: for each num from 0 to Count-1 it takes the
                    // first column whose Index equals num. With indexes 2, 0, 1 the output order
                    // is 0, 1, 2. An index at or above Count, or a repeat of an index, is never
                    // emitted.
                    while (settingXml.Columns.Count > num)
                    {
                        foreach (GridColumnEntity entity2 in settingXml.Columns)
                        {
                            if (entity2.Index == num)
                            {
                                StringBuilder builder3 = new StringBuilder();
                                builder3.Append("{\"name\":\"" + entity2.Name + "\",");
                                builder3.Append("\"description\":\"" + entity2.Description + "\",");
                                builder3.Append("\"index\":" + entity2.Index.ToString() + ",");
                                builder3.Append("\"width\":" + entity2.Width.ToString() + ",");
                                builder3.Append("\"visible\":" + entity2.VisibleState.ToString());
                                builder2.Append(builder3.ToString() + "},");
                                break;
                            }
                        }
                        num++;
                    }
                    string str = builder2.ToString().Trim();
                    // Drops the trailing comma; an empty column list yields [].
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
        /// Parses the layout by position, so the root must be the document's first child and its
        /// children must run gid, userid, create-time, columns, group-by, page. Each column lists
        /// name, description, index, width and visible, and page holds page-default then page-pre.
        /// This is the order GetUserSettingXml writes.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            GridEntity entity = new GridEntity();
            try
            {
                document.LoadXml(strXml);
                entity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                entity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                entity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                System.Collections.Generic.IList<GridColumnEntity> list = new System.Collections.Generic.List<GridColumnEntity>();
                int count = document.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity item = new GridColumnEntity();
                    item.Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    item.Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    item.Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    item.Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    item.VisibleState = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(item);
                }
                entity.Columns = list;
                entity.GroupBy = document.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                entity.DefaultPrePageCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                entity.PagePreCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return entity;
        }

        /// <summary>
        /// Builds the COUNT(*) query under the strSel filter and returns what LogDA.GetPageTotal
        /// yields for it, or 0 when strSel is absent or blank.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA eda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string str = "";
            if ((this.ViewState["strSel"] != null) && !this.ViewState["strSel"].ToString().Trim().Equals(""))
            {
                // "all" adds no filter; any other value must be an SQL fragment that fits after
                // "where 1=1", such as one starting with "and".
                if (this.ViewState["strSel"].ToString().Trim() == "all")
                {
					str = "SELECT COUNT(*) FROM op_seae where 1=1 and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))";
                }
                else
                {
					str = "SELECT COUNT(*) FROM op_seae where 1=1 " + this.ViewState["strSel"].ToString().Trim() + " and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))";
                }
            }
            int pageTotal = 0;
            if (!str.Trim().Equals(""))
            {
                pageTotal = eda.GetPageTotal(str);
            }
            return pageTotal;
        }

        /// <summary>
        /// Returns one page as {rows:[...]} ordered by CUSTOMERNAME DESC. Page 1 uses TOP n
        /// directly. A later page uses a TOP n*(p-1) subquery for the BSNOs of the earlier pages,
        /// takes the next TOP n op_seae rows outside that set, and then applies the status filter
        /// again in the outer WHERE. With show 20 and page 3, skipTop is "top 40" and pageTop is
        /// "top 20".
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA eda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string sql = "";
            string pageTop = "";
            string skipTop = "";
            // A zero or negative page or size falls through to a query whose WHERE 1>2 matches
            // nothing, giving {rows:[]}. When strSel is missing or blank on a valid page, sql
            // stays empty and the method returns "".
            if ((tempShowPage > 0) && (tempCurPage > 0))
            {
                if (tempCurPage == 1)
                {
                    if ((this.ViewState["strSel"] != null) && !this.ViewState["strSel"].ToString().Trim().Equals(""))
                    {
                        if (this.ViewState["strSel"].ToString().Trim() == "all")
						{
							sql = string.Format("SELECT {0} BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE"+
								" FROM op_seae where 1=1 and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)) ORDER BY CUSTOMERNAME DESC", "top " + tempShowPage);
                        }
                        else
						{
							sql = string.Format("SELECT {0} BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE"+
								" FROM op_seae where 1=1 " + this.ViewState["strSel"].ToString().Trim() + 
								" and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)) ORDER BY CUSTOMERNAME DESC", "top " + tempShowPage);
                        }
                    }
                }
                else
                {
                    skipTop = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    pageTop = "top " + tempShowPage.ToString();
                    if ((this.ViewState["strSel"] != null) && !this.ViewState["strSel"].ToString().Trim().Equals(""))
                    {
                        if (this.ViewState["strSel"].ToString().Trim() == "all")
						{
							sql = string.Format("SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM (SELECT {1} *"+ 
								" FROM op_seae WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_seae where 1=1 and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)) ORDER BY CUSTOMERNAME DESC ) ORDER BY CUSTOMERNAME DESC) AS A  where 1=1 and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))", skipTop, pageTop);
                        }
                        else
						{
							sql = string.Format("SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM (SELECT {1} * FROM op_seae"+
							" WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_seae  where 1=1 " + this.ViewState["strSel"].ToString().Trim() + 
							" and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)) ORDER BY CUSTOMERNAME DESC ) ORDER BY CUSTOMERNAME DESC) AS A  where 1=1 "
								+ this.ViewState["strSel"].ToString().Trim()+" and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))", skipTop, pageTop);
                        }
                    }
                }
            }
            else
            {
                sql = "SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM op_seae WHERE 1>2";
            }
            if (!sql.Trim().Equals(""))
            {
                // Results are reordered and trimmed to the user's layout before serialization, so
                // the column count comes from the layout rather than the SELECT list.
                DataTable sqlDataIndex = this.GetSqlDataIndex(eda.GetExcuteSql(sql).Tables[0]);
                builder.Append("{");
                builder.Append("rows:[");
                for (int i = 0; i < sqlDataIndex.Rows.Count; i++)
                {
                    // Column 0 (BSNO) becomes the id, and data starts with a literal "0" before
                    // the layout columns. Keys are unquoted, so the output is a JavaScript object
                    // literal, not strict JSON.
                    builder.Append("{id:\"" + sqlDataIndex.Rows[i][0].ToString() + "\",");
                    builder.Append("data:[");
                    builder.Append("\"0\",");
                    for (int j = 1; j < sqlDataIndex.Columns.Count; j++)
                    {
                        if (j == (sqlDataIndex.Columns.Count - 1))
                        {
                            builder.Append("\"" + sqlDataIndex.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            builder.Append("\"" + sqlDataIndex.Rows[i][j].ToString() + "\",");
                        }
                    }
                    // A comma is written only between rows, never after the last.
                    if (i == (sqlDataIndex.Rows.Count - 1))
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
            return "";
        }

        /// <summary>
        /// Runs the COUNT query under the strSel filter and formats each result row with an id from
        /// column 0, a userdata object that maps column names to values, and a data array of the
        /// same values. Returns "" when strSel is absent or blank.
        /// </summary>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA eda = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            string str = "";
            if ((this.ViewState["strSel"] != null) && !this.ViewState["strSel"].ToString().Trim().Equals(""))
            {
                if (this.ViewState["strSel"].ToString().Trim() == "all")
                {
					str = "SELECT COUNT(*) FROM op_seae where 1=1 and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))";
                }
                else
                {
					str = "SELECT COUNT(*) FROM op_seae where 1=1 " + this.ViewState["strSel"].ToString().Trim() + " and BSNO in (select BSNO from op_blissue where BLSTATUS='申请提单' and BSNO not in(select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0))";
                }
            }
            if (!str.Trim().Equals(""))
            {
                DataTable table = eda.GetExcuteSql(str).Tables[0];
                builder.Append("{");
                builder.Append("rows:[");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    builder.Append("{id:\"" + table.Rows[i][0].ToString() + "\",");
                    builder2.Append("userdata:{");
                    builder3.Append("data:[");
                    for (int j = 1; j < table.Columns.Count; j++)
                    {
                        if (j == (table.Columns.Count - 1))
                        {
                            builder2.Append("\"" + table.Columns[j].ColumnName + "\":\"" + table.Rows[i][j].ToString() + "\"");
                            builder3.Append("\"" + table.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            builder2.Append("\"" + table.Columns[j].ColumnName + "\":\"" + table.Rows[i][j].ToString() + "\",");
                            builder3.Append("\"" + table.Rows[i][j].ToString() + "\",");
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
            return "";
        }

        /// <summary>
        /// Rebuilds the result table in the user's layout order. Column 0 is always kept first. For
        /// Index 0 to Count-1, the first layout column with that Index is added if its Name matches
        /// a result column other than column 0. For example, MBLNO at index 0 and VESSEL at index 1
        /// give BSNO, MBLNO, VESSEL. Result columns absent from the layout are dropped. Without a
        /// setting record, or with a null GID, the input is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA eda = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = eda.GetUserSettingByUserIDType(this.strUserID, this.strType);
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
                    // The key column is copied with its original type, and one new row is created
                    // per source row so later columns can be filled by row position.
                    table.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow row = table.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        table.Rows.Add(row);
                    }
                    while (settingXml.Columns.Count > index)
                    {
                        foreach (GridColumnEntity entity2 in settingXml.Columns)
                        {
                            if (entity2.Index == index)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(entity2.Name))
                                    {
                                        table.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // A blank string cannot be stored in a DateTime
                                            // column, so such cells are skipped and stay DBNull.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            // Values are written as strings and converted by the
                                            // DataTable into the column's type.
                                            table.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first layout column with the current Index is
                                // considered, even when its Name matches no result column.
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
        /// Serializes the layout as user-settings with children gid, userid, create-time, columns,
        /// group-by, and page (page-default, page-pre). GetSettingXml reads these by position, so
        /// reordering or inserting elements here breaks that reader.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument document = new XmlDocument();
            XmlElement newChild = document.CreateElement("user-settings");
            XmlElement element2 = document.CreateElement("gid");
            element2.InnerText = gridEntity.GID;
            newChild.AppendChild(element2);
            XmlElement element3 = document.CreateElement("userid");
            element3.InnerText = gridEntity.UserID;
            newChild.AppendChild(element3);
            XmlElement element4 = document.CreateElement("create-time");
            // Written with the default ToString format and read back with DateTime.Parse, so both
            // ends rely on the same culture settings.
            element4.InnerText = gridEntity.CreateTime.ToString();
            newChild.AppendChild(element4);
            XmlElement element5 = document.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement element6 = document.CreateElement("column");
                XmlElement element7 = document.CreateElement("name");
                element7.InnerText = entity.Name;
                element6.AppendChild(element7);
                XmlElement element8 = document.CreateElement("description");
                element8.InnerText = entity.Description;
                element6.AppendChild(element8);
                XmlElement element9 = document.CreateElement("index");
                element9.InnerText = entity.Index.ToString();
                element6.AppendChild(element9);
                XmlElement element10 = document.CreateElement("width");
                element10.InnerText = entity.Width.ToString();
                element6.AppendChild(element10);
                XmlElement element11 = document.CreateElement("visible");
                element11.InnerText = entity.VisibleState.ToString();
                element6.AppendChild(element11);
                element5.AppendChild(element6);
            }
            newChild.AppendChild(element5);
            XmlElement element12 = document.CreateElement("group-by");
            element12.InnerText = gridEntity.GroupBy;
            newChild.AppendChild(element12);
            XmlElement element13 = document.CreateElement("page");
            XmlElement element14 = document.CreateElement("page-default");
            element14.InnerText = gridEntity.DefaultPrePageCount.ToString();
            element13.AppendChild(element14);
            XmlElement element15 = document.CreateElement("page-pre");
            element15.InnerText = gridEntity.PagePreCount.ToString();
            element13.AppendChild(element15);
            newChild.AppendChild(element13);
            document.AppendChild(newChild);
            return document;
        }
    }
}
