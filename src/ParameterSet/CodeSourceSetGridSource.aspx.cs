/*
 * Serves one grid of code_source records to client-side requests, choosing the reply from the
 * "handle" query value. Page_Load reads the session user, the paging numbers and a filter
 * condition, which it keeps in ViewState["strSel"]. It then writes one plain-text reply: the
 * user's saved grid layout as JSON, a row count, one page of rows, or the result of renaming a
 * column caption. The layout is a per-user settings record of type "44" stored as XML.
 * GetSettingXml parses it into a GridEntity and GetUserSettingXml writes it back in the same
 * element order, so the two must change together.
 */
namespace CalbeRo.ParameterSet
{
    using CalbeRo.EntityDA;
    using CalbeRo.Models;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;
    using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

    public class CodeSourceSetGridSource : Page
    {
        /// <summary>
        /// Set from Session["USERID"] in Page_Load and used with strType as the key for every
        /// UserSettingDA lookup.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Parsed from cur_page. It stays 0 when the parameter is absent, which makes GetLogContent
        /// return an empty row list.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Parsed from show_page as the page size. It also stays 0 when absent.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Lower-cased in Page_Load, so handle values match without regard to case.
        /// </summary>
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Settings-type key that, with the user id, selects which stored grid layout this page
        /// reads and updates.
        /// </summary>
        private string strType = "44";
        /// <summary>
        /// Appended right after the strSel condition in every query here and starts empty, so any
        /// value given to it must also begin with a connective such as AND.
        /// </summary>
        public string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Returns one page of rows as a JavaScript object literal, for example
        /// {rows:[{id:"7",data:["A","1"]}]}. The keys rows, id and data are unquoted, so the text
        /// is not strict JSON. ViewState["strSel"] is read with ToString, so when the page number
        /// and size are positive the request must carry strSel.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA ada = new LogDA();
            StringBuilder builder = new StringBuilder();
            string sql = "";
            string pageTop = "";
            string skipTop = "";
            // A zero or negative page size or page number runs a query that can match nothing, so
            // the output is {rows:[]}.
            if ((tempShowPage <= 0) || (tempCurPage <= 0))
            {
                sql = "SELECT SOURCEID,SOURCENAME,CORPID FROM  code_source where 1>2";
            }
            else if (tempCurPage == 1)
            {
                // The first page needs nothing skipped; with show_page 20 the {0} placeholder
                // becomes "top 20". Because strSel and strRange are concatenated into the format
                // string itself, any { or } in them is read as a format placeholder.
                sql = string.Format("SELECT {0} SOURCEID,SOURCENAME,CORPID FROM code_source where 1=1 " + this.ViewState["strSel"].ToString().Trim() + this.strRange + "  ORDER BY SOURCENAME", "top " + tempShowPage);
            }
            else
            {
                // Number of rows to skip before the requested page. For page 3 with 20 per page
                // this gives "top 40", and pageTop gives "top 20".
                skipTop = "top " + (tempShowPage * (tempCurPage - 1));
                pageTop = "top " + tempShowPage;
                // The inner query picks the first skipTop SOURCEIDs in SOURCENAME order. The outer
                // query takes the next pageTop rows that are not among them. Both queries use the
                // same filter and ordering so the skipped ids are exactly the earlier pages. Each
                // WHERE is followed directly by strSel, so the condition has to start with a
                // connective for the SQL to be valid.
                sql = string.Format("SELECT SOURCEID,SOURCENAME,CORPID FROM (SELECT {1} * FROM code_source WHERE SOURCEID NOT IN (SELECT {0} SOURCEID FROM code_source where 1=1 " + this.ViewState["strSel"].ToString().Trim() + this.strRange + "  ORDER BY SOURCENAME )" + this.ViewState["strSel"].ToString().Trim() + this.strRange + "  ORDER BY SOURCENAME) AS A", skipTop, pageTop);
            }
            if (sql.Trim() == "")
            {
                sql = "SELECT SOURCEID,SOURCENAME,CORPID FROM  code_source where 1>2";
            }
            // Reorders and trims the result columns to the user's saved layout. Column 0,
            // SOURCEID, stays first in either case.
            DataTable sqlDataIndex = this.GetSqlDataIndex(ada.GetExcuteSql(sql).Tables[0]);
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < sqlDataIndex.Rows.Count; i++)
            {
                // The first column becomes the row id and is written without JavaScript escaping,
                // unlike the data values below.
                builder.Append("{id:\"" + sqlDataIndex.Rows[i][0].ToString() + "\",");
                builder.Append("data:[");
                for (int j = 1; j < sqlDataIndex.Columns.Count; j++)
                {
                    // The last value gets no trailing comma, so the data array stays well formed.
                    if (j == (sqlDataIndex.Columns.Count - 1))
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(sqlDataIndex.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + HttpUtility.JavaScriptStringEncode(sqlDataIndex.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Commas go only between row objects; no rows yields rows:[].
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

        /// <summary>
        /// Runs the filtered COUNT(*) query and wraps the single value as a row. The result has one
        /// column, so the inner loop never runs. A count of 57 gives
        /// {rows:[{id:"57",userdata:{},data:[]}]}.
        /// </summary>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA ada = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            StringBuilder builder3 = new StringBuilder();
            string strSQL = "";
            strSQL = string.Format("SELECT COUNT(*) FROM code_source where 1=1 " + this.ViewState["strSel"].ToString().Trim() + this.strRange + " ", new object[0]);
            if (strSQL.Trim() == "")
            {
                strSQL = string.Format("SELECT COUNT(*) FROM code_source where 1>2", new object[0]);
            }
            DataTable table = ada.GetExcuteSql(strSQL).Tables[0];
            builder.Append("{");
            builder.Append("rows:[");
            // builder2 and builder3 are not cleared per row. This does not matter here because
            // COUNT(*) returns exactly one row.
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

        /// <summary>
        /// Rebuilds the query result in the column order of the saved layout. It returns the input
        /// unchanged when the user has no settings record or the record has no GID. Query columns
        /// not named in the layout are dropped. Layout entries that name no query column are
        /// skipped. For example, a layout of CORPID at index 0 and SOURCENAME at index 1 yields
        /// SOURCEID, CORPID, SOURCENAME.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA ada = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = ada.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity entity2 = null;
            StringBuilder builder = new StringBuilder();
            DataTable table = new DataTable();
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    entity2 = this.GetSettingXml(userSettingByUserIDType.Xml);
                    int num = 0;
                    StringBuilder builder2 = new StringBuilder();
                    // The id column is always copied first so callers can keep treating column 0
                    // as the row key.
                    table.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow row = table.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        table.Rows.Add(row);
                    }
                    // Walks positions 0 to Count-1 and, at each one, takes the first layout entry
                    // whose Index equals it. A gap in the numbering skips that position, and
                    // indexes at or above Count are never reached.
                    while (entity2.Columns.Count > num)
                    {
                        foreach (GridColumnEntity entity3 in entity2.Columns)
                        {
                            if (entity3.Index == num)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(entity3.Name))
                                    {
                                        // If two layout entries name the same column, this second
                                        // Add throws a DuplicateNameException.
                                        table.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Empty values of DateTime columns are left unset, as
                                            // DBNull, because assigning "" would fail the
                                            // conversion to DateTime. Every other value is copied
                                            // through ToString and converted back to the column's
                                            // type.
                                            if (!tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") || !tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                table.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        num++;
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
        /// Builds {"show":PagePreCount,"columns":[...]} with the columns in Index order. Each
        /// column carries name, description, index, width and a numeric visible flag. It returns
        /// "-3" when the user has no settings record or the record has no GID.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA ada = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = ada.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity entity2 = null;
            StringBuilder builder = new StringBuilder();
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    entity2 = this.GetSettingXml(userSettingByUserIDType.Xml);
                    builder.Append("{");
                    builder.Append("\"show\":" + entity2.PagePreCount + ",");
                    builder.Append("\"columns\":");
                    int num = 0;
                    StringBuilder builder2 = new StringBuilder();
                    // Uses the same ordered scan as GetSqlDataIndex: one entry per position, with
                    // gaps skipped. That keeps this column list aligned with the data arrays
                    // produced by GetLogContent.
                    while (entity2.Columns.Count > num)
                    {
                        foreach (GridColumnEntity entity3 in entity2.Columns)
                        {
                            if (entity3.Index == num)
                            {
                                StringBuilder builder3 = new StringBuilder();
                                builder3.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(entity3.Name) + "\",");
                                builder3.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(entity3.Description) + "\",");
                                builder3.Append("\"index\":" + entity3.Index.ToString() + ",");
                                builder3.Append("\"width\":" + entity3.Width.ToString() + ",");
                                builder3.Append("\"visible\":" + entity3.VisibleState.ToString());
                                builder2.Append(builder3.ToString() + "},");
                                break;
                            }
                        }
                        num++;
                    }
                    // Every entry is written with a trailing comma, so the last one is removed. No
                    // entries at all gives "[]".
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
        /// Reads the settings purely by position, not by element name. The root's children must be
        /// gid, userid, create-time, columns, group-by and page, in that order. Each column must
        /// hold name, description, index, width and visible, and page must hold page-default then
        /// page-pre. ChildNodes[0] must be the root element, so an XML declaration or comment
        /// before it shifts every position.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            document.XmlResolver = null;
            GridEntity entity = new GridEntity();
            try
            {
                document.LoadXml(strXml);
                entity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                entity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, which matches how GetUserSettingXml writes the
                // value with ToString.
                entity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int count = document.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity item = new GridColumnEntity {
                        Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim(),
                        Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim(),
                        Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim()),
                        Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim()),
                        VisibleState = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim())
                    };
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
        /// Returns the filtered row count from LogDA.GetPageTotal for the "page" handle. Like the
        /// list query it reads ViewState["strSel"] with ToString, so strSel must be present.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA ada = new LogDA();
            StringBuilder builder = new StringBuilder();
            string strSQL = "";
            strSQL = string.Format("SELECT COUNT(*) FROM code_source where 1=1 " + this.ViewState["strSel"].ToString().Trim() + this.strRange, new object[0]);
            int num = 0;
            if (strSQL.Trim() == "")
            {
                strSQL = string.Format("SELECT COUNT(*) FROM code_source where 1>2", new object[0]);
            }
            num = ada.GetPageTotal(strSQL);
            return num;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is handed to the error page and nothing else
            // runs.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                base.Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (base.Request.QueryString["handle"] != null)
            {
                this.strHandle = base.Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (base.Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric cur_page. The same applies to show_page below.
                this.iCurrentPage = int.Parse(base.Request.QueryString["cur_page"].ToString().Trim());
            }
            if (base.Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(base.Request.QueryString["show_page"].ToString().Trim());
            }
            if (base.Request.QueryString["strSel"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                this.ViewState["strSel"] = encoding.GetString(encoding.GetBytes(Regex.Unescape(base.Request.QueryString["strSel"].ToString().Trim())));
                // the condition's terms after its leading and checked by SqlCondition, kept as one term
                this.ViewState["strSel"] = SqlCondition.CheckedAnd(this.ViewState["strSel"].ToString());
            }
            string str = "";
            if (this.strHandle == null)
            {
                str = "-1";
            }
            else
            {
                if (this.strHandle.Equals("list") && ((this.iCurrentPage <= 0) && (this.iShowPage < 0)))
                {
                    str = "-2";
                }
                // strHandle holds one value, so at most one of these checks writes a reply. An
                // unknown handle writes nothing.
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
                    // Both captions are required. They are unescaped the same way as strSel, and
                    // when either is missing the reply is "-1".
                    if ((base.Request.QueryString["old_header"] != null) && (base.Request.QueryString["new_header"] != null))
                    {
                        UnicodeEncoding encoding2 = new UnicodeEncoding();
                        this.strOldHeader = encoding2.GetString(encoding2.GetBytes(Regex.Unescape(base.Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = encoding2.GetString(encoding2.GetBytes(Regex.Unescape(base.Request.QueryString["new_header"].ToString())));
                        base.Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        base.Response.Write("-1");
                    }
                }
            }
        }

        /// <summary>
        /// Renames the first layout column whose description matches tempOldHeader exactly, with
        /// case counted. It then saves the whole layout back. When nothing matches, the layout is
        /// still rewritten and saved unchanged. The return value is the result of
        /// UpdateUserSetting, or -3 when there is no settings record or GID.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int num = 0;
            UserSettingDA ada = new UserSettingDA();
            UserSettingEntity userSettingByUserIDType = ada.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity settingXml = null;
            if (userSettingByUserIDType != null)
            {
                if (userSettingByUserIDType.GID != null)
                {
                    settingXml = this.GetSettingXml(userSettingByUserIDType.Xml);
                    foreach (GridColumnEntity entity2 in settingXml.Columns)
                    {
                        if (entity2.Description.Equals(tempOldHeader))
                        {
                            entity2.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Rebuilding the XML from the parsed entity keeps every other setting as it
                    // was read and changes only the edited description.
                    userSettingByUserIDType.Xml = this.GetUserSettingXml(settingXml).OuterXml;
                    num = ada.UpdateUserSetting(userSettingByUserIDType);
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
        /// Serializes a GridEntity into the element layout that GetSettingXml reads by position.
        /// Reordering, adding or removing elements here would shift those positions. No XML
        /// declaration is written, so the root stays ChildNodes[0] when the text is loaded again.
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
            // Written with ToString in the current culture; GetSettingXml reads it back with
            // DateTime.Parse.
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
            // page-default must precede page-pre, because GetSettingXml reads them as children 0
            // and 1.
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
