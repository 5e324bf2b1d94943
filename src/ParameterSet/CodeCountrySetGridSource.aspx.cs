/*
 * Serves the country grid backed by code_country, with the "handle" query value choosing the
 * action. "setting" returns the user's saved layout as JSON, "page" returns the filtered row
 * count, "list" returns one page of rows as JSON, and "rename" changes a column caption in the
 * saved layout. Page_Load turns the optional COUNTRY filter into an SQL fragment kept in
 * ViewState["hid_sel"], which both the count query and the list query reuse. The layout is stored
 * per user and type as XML: GetSettingXml reads it by child position into a GridEntity,
 * GetUserSettingXml writes it back in the same order, and GetSqlDataIndex uses it to reorder the
 * list columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.ParameterSet
{
    public class CodeCountrySetGridSource : System.Web.UI.Page
    {

        #region global vars

        public string strUserID = "";                           // userid  
        /// <summary>
        /// Setting type passed with the user id to every layout lookup and update on this page.
        /// </summary>
        private string strType = "41";                       // 账户类型

        private int iCurrentPage = 0;                           // 当前页
        private int iShowPage = 0;                              // 展示记录数
        private string strHandle = null;                        // 处理方式

        private string strOldHeader = null;                     // 旧标题
        private string strNewHeader = null;                     // 新标题
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        #endregion
       
        /// <summary>
        /// 初始化数据加载处理
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            #region 检测登陆

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            #endregion
            
            #region 取参数
            if (Request.QueryString["handle"] != null)// 处理方式
            {
                // The handle is trimmed and lowercased once here, so the later Trim().ToLower()
                // calls leave it unchanged.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)// 当前页
            {
                // Both paging values use int.Parse, so a non-numeric value throws. Absent values
                // stay 0, which makes GetLogContent return every row.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null) //展示记录数
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            #endregion

            #region 属性
            // The filter is rebuilt on every request, so a filter from an earlier call never
            // carries over. Each condition begins with " and" so it can follow "WHERE 1=1".
            this.ViewState["hid_sel"] = "";//隐藏控件对应的sql
            if (Request.QueryString["COUNTRY"] != null && Request.QueryString["COUNTRY"].ToString().Trim() != "")
            {
                string COUNTRY = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["COUNTRY"].ToString().Trim())));
                // The % wildcards on both sides give a substring match. Doubled quotes keep an
                // apostrophe inside the SQL literal, so "d'Ivoire" becomes "d''Ivoire".
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString() + " and COUNTRY like '%" + COUNTRY.Replace("'", "''") + "%'";
            }

            #endregion
            string totalpage = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        totalpage = "-2";
                    }
                }

                // 用户配置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Each handle is tested separately, but since the handle is a single value, at
                    // most one of these branches writes.
                    Response.Write(GetUserSettingJson());
                }
                // 取总记录数
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                // 取国家列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));

                }
                // 修改标题
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present, otherwise "-1" is written. The headers pass
                    // through the same unescape step as COUNTRY.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {

                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));


                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");  // 返回参数有错误
                    }
                }
            }
            else
            {
                totalpage = "-1";
            }

        }

        /// <summary>
        /// 更新列头
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns the value UpdateUserSetting gives, or -3 when the user has no stored layout.
            int result = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // 找要更新的列名
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Only the first column whose current caption matches is renamed. If none
                        // matches, the layout is still saved back unchanged.
                        if (gridColumnEntity.Description.Equals(tempOldHeader))  // 找到要改的
                        {
                            gridColumnEntity.Description = tempNewHeader;// 赋予新名
                            break;
                        }
                    }
                    // Serializing through GetUserSettingXml keeps the element order that
                    // GetSettingXml reads back by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    result = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    result = -3; // 没有找到用户措施配置
                }
            }
            else
            {
                result = -3; // 没有找到用户措施配置
            }
            return result;
        }

        /// <summary>
        /// 取用户配置Json
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]}, or "-3" when no layout is stored.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbHtml = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {

                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    sbHtml.Append("{");
                    sbHtml.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbHtml.Append("\"columns\":");
                    int i = 0;
                    StringBuilder sbColumns = new StringBuilder();
                    // Columns are emitted in ascending Index order, looking for indexes 0 to
                    // Count-1. For example, three columns with indexes 0, 2 and 3 output only 0
                    // and 2, because 1 matches nothing and the loop stops before 3.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {

                                StringBuilder sb = new StringBuilder();
                                sb.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Name) + "\",");
                                sb.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                sb.Append("\"index\":" + gridColumnEntity.Index + ",");
                                sb.Append("\"width\":" + gridColumnEntity.Width + ",");
                                sb.Append("\"visible\":" + gridColumnEntity.VisibleState);
                                sbColumns.Append(sb.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strTemp = sbColumns.ToString().Trim();
                    // This drops the comma after the last column object. With no columns the
                    // result is "[]".
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }
                    strTemp = "[" + strTemp + "]";
                    sbHtml.Append(strTemp);
                    sbHtml.Append("}");

                }
                else
                {
                    sbHtml.Append("-3");
                }
            }
            else
            {
                sbHtml.Append("-3");
            }
            return sbHtml.ToString();
        }

        /// <summary>
        /// 获取读取配置文档信息
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Parses the stored layout by child position, not by element name, so the order
            // written by GetUserSettingXml must hold. A missing node or a non-numeric value
            // throws, and the exception reaches the caller.
            XmlDocument doc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                // doc.ChildNodes[0] must be the root element; an XML declaration or comment placed
                // before it would shift every index below.
                doc.LoadXml((strXml));
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching the plain
                // CreateTime.ToString() that GetUserSettingXml writes.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                // Child 3 holds one node per column, each with name, description, index, width and
                // visible in that order.
                int i = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;// 取列个数
                for (int j = 0; j < i; j++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    columns.Add(gridColumnEntity);
                }
                gridEntity.Columns = columns;
                // Children 4 and 5 are group-by and page; page holds page-default and then
                // page-pre.
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        /// <summary>
        /// 获取总记录数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {

            // Counts with the same hid_sel filter as the list query, so the total matches the
            // filtered rows.
            LogDA logDA = new LogDA();
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            string sql = string.Format(@"SELECT COUNT(*) FROM code_country WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + "");

            int count = logDA.GetPageTotal(sql);
            return count;


        }
        /// <summary>
        /// 获取国家列表
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {



            // Builds {rows:[{id:"GID",data:[...]},...]} with unquoted keys. The data values follow
            // the column order produced by GetSqlDataIndex. No rows give {rows:[]}.
            LogDA logDA = new LogDA();
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            string excutesql = "";
            string tempstr = "";
            string tempstr1 = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page needs only TOP n in COUNTRY order.
                if (tempCurPage == 1)
                {
                    excutesql = string.Format(@"SELECT {0} GID,COUNTRYID,COUNTRY,CAPITAL,CHAU FROM code_country WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY COUNTRY ", "top " + tempShowPage);
                }
                else
                {
                    // For page p of size n, the GIDs of the first n*(p-1) filtered rows are
                    // excluded and the next n are taken. For example, n = 20 and p = 3 skip 40
                    // rows and return rows 41–60.
                    tempstr = "top " + tempShowPage * (tempCurPage - 1);
                    tempstr1 = "top " + tempShowPage;
                    excutesql = string.Format(@"SELECT GID,COUNTRYID,COUNTRY,CAPITAL,CHAU FROM (SELECT {1} * FROM code_country WHERE GID NOT IN (SELECT {0} GID FROM code_country where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY COUNTRY) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY COUNTRY) AS A", tempstr, tempstr1);


                }
            }
            else
            {
                // A page size or page number of zero or less returns every filtered row.
                excutesql = " SELECT GID,COUNTRYID,COUNTRY,CAPITAL,CHAU FROM code_country WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY COUNTRY";
            }
            DataTable dt = logDA.GetExcuteSql(excutesql).Tables[0];// 取国家数据表
            // Column 0 stays GID, and the remaining columns are reordered, or dropped, by the
            // user's layout.
            DataTable dtN = GetSqlDataIndex(dt);
            stb.Append("{");
            stb.Append("rows:[");

            for (int i = 0; i < dtN.Rows.Count; i++)
            {


                // Column 0 becomes the row id, and the loop below writes columns 1 onward as the
                // data array.
                stb.Append("{id:\"" + dtN.Rows[i][0].ToString() + "\",");
                stb.Append("data:[");
                for (int j = 1; j < dtN.Columns.Count; j++)
                {

                    if (j == dtN.Columns.Count - 1)
                    {
                        stb.Append("\"" + dtN.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        stb.Append("\"" + dtN.Rows[i][j].ToString() + "\",");
                    }
                }
                // The last row gets no trailing comma, so the array stays well formed.
                if (i == dtN.Rows.Count - 1)
                {
                    stb.Append("]}");
                }
                else
                {
                    stb.Append("]},");
                }

            }

            stb.Append("]");
            stb.Append("}");

            return stb.ToString();
        }


        private string GetSeaExCOUNTRYInfoBusinessListGridSource()
        {
            // Runs the filtered count query. Each result row gets its first column as id, and the
            // other columns appear twice: as name/value pairs under userdata, and again in a data
            // array.
            LogDA logDA = new LogDA();
            StringBuilder stb = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();

            string excutesql = string.Format(@"SELECT COUNT(*) FROM code_country WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + "");

            DataTable dt = logDA.GetExcuteSql(excutesql).Tables[0];

            stb.Append("{");
            stb.Append("rows:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {


                stb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("userdata:{");
                sb1.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {

                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sb1.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sb1.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                sb.Append("}");
                sb1.Append("]");

                stb.Append(sb.ToString() + ",");
                stb.Append(sb1);

                if (i == dt.Rows.Count - 1)
                {
                    stb.Append("}");
                }
                else
                {
                    stb.Append("},");
                }
            }
            stb.Append("]");
            stb.Append("}");

            return stb.ToString();
        }
        /// <summary>
        /// 取真实索引
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
         
            // Returns the input unchanged when the user has no stored layout. Otherwise it returns
            // a new table with GID first, followed by the query columns in layout Index order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbHtml = new StringBuilder();
            DataTable dtTemp = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {

                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int i = 0;

                    StringBuilder sbColumns = new StringBuilder();

                    // Every row is created first with only its GID, so that each later column can
                    // be filled by row position n.
                    dtTemp.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);//GID
                    // 添加数据
                    for (int n = 0; n < tempTable.Rows.Count; n++)
                    {
                        DataRow row = dtTemp.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[n][tempTable.Columns[0].ColumnName].ToString();
                        dtTemp.Rows.Add(row);
                    }

                    // For each index 0 to Count-1, the layout column with that Index is matched by
                    // Name against query columns 1 onward. A layout column that names no query
                    // column adds nothing, and a query column missing from the layout is dropped.
                    // For example, COUNTRY at index 0 and COUNTRYID at index 1 give GID, COUNTRY,
                    // COUNTRYID.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                // The search starts at 1 so the GID column, already added, is
                                // never added twice.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {

                                        dtTemp.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int n = 0; n < tempTable.Rows.Count; n++)
                                        {
                                            dtTemp.Rows[n][tempTable.Columns[j].ColumnName] = tempTable.Rows[n][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }

                                break;
                            }
                        }
                        i++;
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
            return dtTemp;

        }

        /// <summary>
        /// 生成用户配置XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in exactly the order GetSettingXml reads by position. No
            // declaration is added, so the root stays ChildNodes[0] when the XML is parsed again.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gidEl = doc.CreateElement("GID");
            gidEl.InnerText = gridEntity.GID;
            root.AppendChild(gidEl);

            XmlElement userIDEl = doc.CreateElement("userid");
            userIDEl.InnerText = gridEntity.UserID;
            root.AppendChild(userIDEl);

            XmlElement createTimeEl = doc.CreateElement("create-time");
            createTimeEl.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTimeEl);

            #region 列
            XmlElement columnsEl = doc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement item = doc.CreateElement("column");

                XmlElement nameEl = doc.CreateElement("name");
                nameEl.InnerText = gridColumnEntity.Name;
                item.AppendChild(nameEl);

                XmlElement descriptionEl = doc.CreateElement("description");
                descriptionEl.InnerText = gridColumnEntity.Description;
                item.AppendChild(descriptionEl);

                XmlElement indexEl = doc.CreateElement("index");
                indexEl.InnerText = gridColumnEntity.Index.ToString();
                item.AppendChild(indexEl);

                XmlElement widthEl = doc.CreateElement("width");
                widthEl.InnerText = gridColumnEntity.Width.ToString();
                item.AppendChild(widthEl);

                XmlElement visibleEl = doc.CreateElement("visible");
                visibleEl.InnerText = gridColumnEntity.VisibleState.ToString();
                item.AppendChild(visibleEl);

                columnsEl.AppendChild(item);
            }
            root.AppendChild(columnsEl);
            #endregion

            XmlElement groupByEl = doc.CreateElement("group-by");
            groupByEl.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupByEl);

            // page-default must come before page-pre, because the reader takes them as child 0 and
            // child 1.
            XmlElement pageEl = doc.CreateElement("page");
            XmlElement pageDefaultEl = doc.CreateElement("page-default");
            pageDefaultEl.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageEl.AppendChild(pageDefaultEl);

            XmlElement pagePreEl = doc.CreateElement("page-pre");
            pagePreEl.InnerText = gridEntity.PagePreCount.ToString();
            pageEl.AppendChild(pagePreEl);

            root.AppendChild(pageEl);
            doc.AppendChild(root);

            return doc;
        }



    }
}
