/*
 * Serves one grid's data in answer to query-string requests. Page_Load reads the session user, the
 * paging numbers and two optional goods-name filters, and builds a SQL filter fragment in
 * ViewState["hid_sel"]. It then branches on the "handle" value: "setting" returns the user's saved
 * grid layout as JSON, "page" returns a filtered row count, "list" returns one page of rows with
 * columns arranged by that layout, and "rename" changes one column caption in the stored layout.
 * Layouts are kept per user and type "50" as XML through UserSettingDA. GetSettingXml reads that
 * XML by child position, and GetUserSettingXml writes it back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using System.Collections;
using System.Xml;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;


namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// Each request gets at most one response body, chosen by the handle. There is no page markup
    /// output.
    /// </summary>
    public class CodeGoodsDetailSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Set from Session["USERID"]. It selects whose stored layout every handler reads or
        /// writes.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Stays 0 when cur_page is absent. int.Parse throws on non-numeric text.
        /// </summary>
        private int iCurrentPage;//当前页:从几条开始取
        private int iShowPage;//显示记录条数:一页的记录总条数
        /// <summary>
        /// Trimmed and lower-cased once here. It stays null when the handle parameter is missing,
        /// and then no handler runs.
        /// </summary>
        private string strHandle;
        //用于修改列名返回操作结果值的变量
        private string strOldHeader;
        private string strNewHeader;

        #region 转发事件
        //用户GRID设置归类Type值
        private String strType = "50";
        /// <summary>
        /// Used in the GetString(GetBytes(...)) round trips below. For ordinary text that round
        /// trip gives back the same string, so Regex.Unescape does the actual work of turning
        /// backslash escapes from the client into characters.
        /// </summary>
        UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without a logged-in user goes to the error page. The return stops any
            // filter building or output.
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
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }



            // Reset on every request so the clauses below are appended to an empty string. With no
            // filters the SQL reads just "WHERE 1=1".
            this.ViewState["hid_sel"] = "";



            // Exact match on GOODNAME. Single quotes are doubled, so O'Neil becomes the clause "
            // and [GOODNAME]='O''Neil'".
            if (Request.QueryString["GOODSNAME"] != null && Request.QueryString["GOODSNAME"].ToString().Trim() != "")
            {
                string temp_GOODSIDENTIFICATION = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["GOODSNAME"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and [GOODNAME]='" + temp_GOODSIDENTIFICATION.Replace("'", "''") + "'";
            }






            // Substring match. When both filters are given they combine, for example " and
            // [GOODNAME]='A' and [GOODSDETAILNAME] like '%b%'".
            if (Request.QueryString["GOODSDETAILNAME"] != null && Request.QueryString["GOODSDETAILNAME"].ToString().Trim() != "")
            {
                string temp_GOODSIDENTIFICATION = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["GOODSDETAILNAME"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and [GOODSDETAILNAME] like '%" + temp_GOODSIDENTIFICATION.Replace("'", "''") + "%'";
            }



            string error_value = "";
            #region 进行Handle判断
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                        error_value = "-2";
                }
            }
            else
            {
                error_value = "-1";
            }
            #endregion
            #endregion

            #region 返回指定结果
            // These are separate if blocks, but strHandle holds one value, so at most one of them
            // writes. An unknown handle gets an empty response.
            if (strHandle != null)
            {

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the layout JSON, or "-3" when the user has no saved layout.
                    Response.Write(GetUserSettingJson());
                }

                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the count as plain integer text.
                    Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The argument order is show size first, then page number, matching
                    // GetLogContent's parameters.
                    Response.Write((GetLogContent(iShowPage, iCurrentPage)));
                }

                //修改列名

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required. A request missing either gets "-1" and nothing is
                    // changed.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        // The headers are unescaped the same way as the filters, because
                        // UpdateColumnHeader compares them exactly against the stored
                        // descriptions.
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write((UpdateColumnHeader(strOldHeader, strNewHeader)));
                    }
                    else
                    {
                        Response.Write("-1");

                    }
                }
            }
            #endregion
        }


        #region 列名转发处理相关事件
        /// <summary>
        /// Returns UpdateUserSetting's result, or -3 when the user has no stored setting or it has
        /// no GID. Only the first column whose Description equals the old header is renamed. If
        /// none matches, the unchanged layout is still written back and saved.
        /// </summary>
        private int UpdateColumnHeader(String tempOldHeader, String tempNewHeader)
        {

            int count = 0;
            UserSettingDA usersetting_da = new UserSettingDA();
            UserSettingEntity usersetting_entity = usersetting_da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (usersetting_entity != null)
            {
                if (usersetting_entity.GID != null)
                {

                    gridEntity = GetSettingXml(usersetting_entity.Xml);

                    //修改Grid表名
                    foreach (GridColumnEntity grid_c in gridEntity.Columns)
                    {
                        if (grid_c.Description.Equals(tempOldHeader))
                        {
                            grid_c.Description = tempNewHeader;
                            break;
                        }
                    }

                    // GetUserSettingXml writes the elements in the order GetSettingXml reads them,
                    // so this round trip keeps every value in its position.
                    usersetting_entity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    count = usersetting_da.UpdateUserSetting(usersetting_entity);

                }
                else
                {
                    count = -3;
                }
            }
            else
            {
                count = -3;
            }


            return count;

        }
        #endregion

        /// <summary>
        /// Produces, for example,
        /// {"show":15,"columns":[{"name":"GOODNAME","description":"...","index":0,"width":100,"visible":1}]}.
        /// Returns "-3" when no layout is saved. Names and descriptions are escaped with
        /// JavaScriptStringEncode.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA usersetting_da = new UserSettingDA();
            UserSettingEntity usersetting_entity = usersetting_da.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (usersetting_entity != null)
            {
                if (usersetting_entity.GID != null)
                {
                    gridEntity = GetSettingXml(usersetting_entity.Xml);
                    sb.Append("{");
                    sb.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int i = 0;
                    StringBuilder sb_column = new StringBuilder();
                    // Emits columns in Index order. For each i from 0 to Count-1, the first column
                    // whose Index equals i is appended. Indexes 2,0,1 come out as 0,1,2. With
                    // indexes 0,0,5 only one column comes out, because the second 0 is never
                    // reached and 5 is never asked for.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity c in gridEntity.Columns)
                        {
                            if (c.Index == i)
                            {
                                StringBuilder sb_tmp = new StringBuilder();
                                sb_tmp.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(c.Name) + "\",");
                                sb_tmp.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(c.Description) + "\",");
                                sb_tmp.Append("\"index\":" + c.Index.ToString() + ",");
                                sb_tmp.Append("\"width\":" + c.Width.ToString() + ",");
                                sb_tmp.Append("\"visible\":" + c.VisibleState.ToString());
                                sb_column.Append(sb_tmp.ToString() + "},");
                                break;
                            }
                        }

                        i++;
                    }
                    string columns = sb_column.ToString().Trim();
                    // Removes the comma left after the last column. With no matching columns the
                    // array is "[]".
                    if (columns.EndsWith(","))
                    {
                        columns = columns.Substring(0, columns.Length - 1);
                    }
                    columns = "[" + columns + "]";
                    sb.Append(columns);
                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3");
            }
            return sb.ToString();
        }

        //读取用户指定设置GRID自定义XML返回GridEntity对象
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by position, not by element name. Under the root, child 0 is GID, 1
            // userid, 2 create-time, 3 columns, 4 group-by, and 5 page, which holds page-default
            // then page-pre. Malformed XML or a non-numeric number field throws, and the exception
            // is rethrown to the caller.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);

                //创建GID 
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The time written by CreateTime.ToString() in GetUserSettingXml is read back with
                // DateTime.Parse, and both use the current culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int j = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < j; i++)
                {
                    GridColumnEntity gridColumn_entity = new GridColumnEntity();
                    gridColumn_entity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn_entity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn_entity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn_entity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional here. A column stored with only four
                    // children keeps VisibleState's default.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumn_entity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    columns.Add(gridColumn_entity);
                }

                gridEntity.Columns = columns;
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


        #region 接收处理异常物品列表Grid XML并返回Json
        /// <summary>
        /// Returns whatever log_da.GetPageTotal yields for a COUNT(*) over the view with the
        /// current filter. It depends on hid_sel having been built in Page_Load.
        /// </summary>
        private int GetPageInfo()
        {
            LogDA log_da = new LogDA();
            StringBuilder sb = new StringBuilder();

            string sql = string.Format("SELECT COUNT(*) FROM VW_Code_Goods_Detail WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + "");

            int page_total = log_da.GetPageTotal(sql);
            return page_total;
        }


        /// <summary>
        /// Output has the shape {rows:[{id:"GID",data:["v1","v2"]}]}, with unquoted keys. The first
        /// column becomes id, and the remaining columns fill data in the order left by
        /// GetSqlDataIndex.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA log_da = new LogDA();
            StringBuilder sb = new StringBuilder();

            string sql = "";
            string temp1 = "";
            string name = "";
            // Both numbers must be positive. Otherwise the "1>1" query returns the columns with no
            // rows, and the result is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//从第1页取
                {
                    sql = String.Format("SELECT {0} GID,GOODNAME,GOODSDETAILNAME FROM VW_Code_Goods_Detail WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME,GOODSDETAILNAME ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. For a show size of 15 and page 3,
                    // the inner "top 30" GIDs are excluded and the outer "top 15" returns rows
                    // 31–45 in GOODNAME,GOODSDETAILNAME order. The filter is appended to both
                    // queries so the skipped rows and the page come from the same set.
                    name = "top " + (tempShowPage * (tempCurPage - 1));
                    temp1 = "top " + tempShowPage;
                    //取第一页以上的记录
                    sql = String.Format("SELECT GID,GOODNAME,GOODSDETAILNAME FROM (SELECT " + temp1 + " * FROM VW_Code_Goods_Detail WHERE GID NOT IN (SELECT {0} GID FROM VW_Code_Goods_Detail where 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME,GOODSDETAILNAME) " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY GOODNAME,GOODSDETAILNAME) AS A", name);
                }
            }
            else
            {
                sql = " SELECT GID,GOODNAME,GOODSDETAILNAME FROM VW_Code_Goods_Detail WHERE 1>1";
            }

            // GetSqlDataIndex replaces the queried column order with the user's saved order before
            // serialising.
            DataTable log_t = GetSqlDataIndex(log_da.GetExcuteSql(sql).Tables[0]);

            sb.Append("{");
            sb.Append("rows:[");
            // Commas go between items only. The last row and the last value get no trailing comma.
            for (int i = 0; i < log_t.Rows.Count; i++)
            {
                sb.Append("{id:\"" + log_t.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                for (int j = 1; j < log_t.Columns.Count; j++)
                {
                    if (j == log_t.Columns.Count - 1)
                    {
                        sb.Append("\"" + log_t.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + log_t.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == log_t.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// Writes each row with its first column as id, then a userdata object pairing column names
        /// with values, then a data array of the same values. With this COUNT(*) query the table
        /// has one column, so the single row carries the count as id with an empty userdata and
        /// data.
        /// </summary>
        private string GetSeaExGOODCODEInfoBusinessListGridSource()
        {
            LogDA log_da = new LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder sb_u = new StringBuilder();
            StringBuilder sb_d = new StringBuilder();

            string sql = string.Format("SELECT COUNT(*) FROM VW_Code_Goods_Detail WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + "");

            DataTable log_t = log_da.GetExcuteSql(sql).Tables[0];
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < log_t.Rows.Count; i++)
            {
                sb.Append("{id:\"" + log_t.Rows[i][0].ToString() + "\",");
                sb_u.Append("userdata:{");
                sb_d.Append("data:[");
                for (int j = 1; j < log_t.Columns.Count; j++)
                {
                    if (j == log_t.Columns.Count - 1)
                    {
                        sb_u.Append("\"" + log_t.Columns[j].ColumnName + "\":\"" + log_t.Rows[i][j].ToString() + "\"");
                        sb_d.Append("\"" + log_t.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb_u.Append("\"" + log_t.Columns[j].ColumnName + "\":\"" + log_t.Rows[i][j].ToString() + "\",");
                        sb_d.Append("\"" + log_t.Rows[i][j].ToString() + "\",");
                    }
                }
                sb_u.Append("}");
                sb_d.Append("]");
                sb.Append(sb_u.ToString() + ",");
                sb.Append(sb_d);
                if (i == log_t.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        //根据设置的XML来
        //显示指定数据到datatale
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a new table with the id column first, then adds source columns in saved Index
            // order, matched by layout Name against column name. Data columns missing from the
            // layout are dropped, and layout columns with no data column are skipped. Without a
            // saved layout the input table is returned as is.
            UserSettingDA usersetting_da = new UserSettingDA();
            UserSettingEntity usersetting_entity = usersetting_da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable tempTable_ = new DataTable();
            if (usersetting_entity != null)
            {
                if (usersetting_entity.GID != null)
                {
                    gridEntity = GetSettingXml(usersetting_entity.Xml);
                    int i = 0;
                    StringBuilder sb_column = new StringBuilder();

                    // The id column and one row per source row are created first. The later
                    // columns are then filled by row position j, which needs those rows to exist.
                    tempTable_.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dr = tempTable_.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tempTable_.Rows.Add(dr);
                    }

                    // Uses the same first-match-per-index loop as GetUserSettingJson, so the JSON
                    // header order and the data column order agree.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity c in gridEntity.Columns)
                        {
                            if (c.Index == i)
                            {
                                // Starts at 1 so the id column, already copied, is never added a
                                // second time.
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(c.Name))
                                    {
                                        tempTable_.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            tempTable_.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        //根据Index排序输出
                        ++i;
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
            return tempTable_;
        }



        //构建指定User指定Page 指定Grid的XML输出

        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            //XML文档
            XmlDocument xmlDoc = new XmlDocument();


            //第一个节点

            XmlElement userSettings = xmlDoc.CreateElement("user-settings");
            //GID节点

            XmlElement GID = xmlDoc.CreateElement("GID");
            // The element is named "GID" here while CodeGoodsSet writes "gid". GetSettingXml reads
            // by position, so both forms are read the same way.
            GID.InnerText = gridEntity.GID;

            userSettings.AppendChild(GID);


            //userid节点

            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;

            userSettings.AppendChild(userid);


            //create-time节点

            XmlElement createTime = xmlDoc.CreateElement("create-time");
            // Written with ToString so that DateTime.Parse in GetSettingXml can read it back.
            createTime.InnerText = gridEntity.CreateTime.ToString();

            userSettings.AppendChild(createTime);


            //creat-time节点

            //columns节点 
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity c in gridEntity.Columns)
            {
                //column节点

                XmlElement column = xmlDoc.CreateElement("column");

                XmlElement cName = xmlDoc.CreateElement("name");
                cName.InnerText = c.Name;
                column.AppendChild(cName);

                XmlElement cDescription = xmlDoc.CreateElement("description");
                cDescription.InnerText = c.Description;
                column.AppendChild(cDescription);
                XmlElement cIndex = xmlDoc.CreateElement("index");
                cIndex.InnerText = c.Index.ToString();
                column.AppendChild(cIndex);

                XmlElement cWidth = xmlDoc.CreateElement("width");
                cWidth.InnerText = c.Width.ToString();
                column.AppendChild(cWidth);

                XmlElement cVisible = xmlDoc.CreateElement("visible");
                // Visible is always written, so layouts saved here have five children per column.
                cVisible.InnerText = c.VisibleState.ToString();
                column.AppendChild(cVisible);

                columns.AppendChild(column);
            }

            userSettings.AppendChild(columns);
            //columns节点   

            //group-by节点

            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;

            userSettings.AppendChild(groupBy);


            //group-by节点


            //page节点 

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            // page-default must come before page-pre, because the reader takes them as the page
            // element's children 0 and 1.
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();

            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();

            page.AppendChild(pagePre);

            userSettings.AppendChild(page);
            //page节点  End
            xmlDoc.AppendChild(userSettings);

            // Callers store this document's OuterXml in UserSettingEntity.Xml.
            return xmlDoc;
        }
        #endregion

    }
}
