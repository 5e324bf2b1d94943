/*
 * Serves a client grid of code_disport port rows as plain-text responses chosen by the handle
 * query value: the user's column settings, a page count, a page of rows, or a column-header
 * rename. Page_Load reads the session user, the paging numbers and the optional PORT and CNAME
 * filters, and stores the filter as an SQL fragment in ViewState["hid_sel"] that every query
 * method then appends. The per-user column layout is kept as XML under strType. GetSettingXml
 * reads it by position, GetUserSettingXml writes it back in the same order, and GetSqlDataIndex
 * uses it to reorder the list columns before they are written out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Data;
using CalbeRo.Models;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using JsonHelper;
using CalbeRo.Log;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// 参数代码对照表配置
    /// </summary>
    public class CodeDisportSetGridSource : System.Web.UI.Page
    {
        public string strUserID = "";//账户id
        /// <summary>
        /// Every user-setting lookup on this page passes this same type key together with
        /// strUserID, so the settings read, renamed and applied all belong to one record.
        /// </summary>
        string strType = "23";//标识：用以区分模块的唯一id
        /// <summary>
        /// A single UnicodeEncoding is used for both GetBytes and GetString, so the round trip
        /// returns the unescaped text unchanged for well-formed strings.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// Both paging numbers stay 0 when the query string omits them. GetLogContent then returns
        /// every matching row instead of one page.
        /// </summary>
        int iCurrentPage = 0;
        int iShowPage = 0;
        /// <summary>
        /// strHandle stays null when handle is missing, and in that case no branch writes a
        /// response.
        /// </summary>
        string strHandle = null;
        private string strOldHeader = "";
        private string strNewHeader = "";

        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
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
                // handle is trimmed and lowercased here, so "LIST" and " list " select the same
                // branch.
                this.strHandle = (Request.QueryString["handle"].ToString().Trim()).ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value such as cur_page=abc,
                // and nothing here catches it.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter fragment is rebuilt from empty on every request, so filters from an
            // earlier request never carry over.
            this.ViewState["hid_sel"] = "";

            if (Request.QueryString["PORT"] != null && Request.QueryString["PORT"].ToString().Trim() != "")
            {
                string strPORT = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["PORT"].ToString().Trim())));

                // Each filter adds " and PORT like '%…%'" with single quotes doubled. For example,
                // PORT=O'K appends " and PORT like '%O''K%'", so the rows must contain that text
                // anywhere in PORT.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and PORT like '%" + strPORT.Replace("'", "''") + "%'";
            }
            if (Request.QueryString["CNAME"] != null && Request.QueryString["CNAME"].ToString().Trim() != "")
            {
                string strCNAME = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["CNAME"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and [CNAME] like '%" + strCNAME.Replace("'", "''") + "%'";
            }
            string strInfo = "";
            if (this.strHandle != null)
            {
                #region 列表
                if (this.strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strInfo = "-2";
                    }
                }
                #endregion

                #region 用户设置

                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    // The settings JSON, or -3 when the user has no saved settings, is written as
                    // the whole response.
                    Response.Write(GetUserSettingJson());
                }
                #endregion
                #region 列表总页数
                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the number returned for the filtered COUNT query, using the same
                    // hid_sel fragment as the list.
                    Response.Write(GetPageInfo().ToString());
                }
                #endregion
                #region 列表
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    // The arguments are passed as page size first and current page second, which
                    // matches GetLogContent's parameter order.
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }
                #endregion
                #region 重命名列的头名
                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Rename needs both old_header and new_header. If either is missing the
                    // response is -1, and the settings are not touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // The response is the integer from UpdateColumnHeader: -3 when no settings
                        // exist, otherwise whatever UpdateUserSetting returned.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                #endregion
            }
            else
            {
                strInfo = "-1";
            }
        }

        #region 修改(更新)列的头名

        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads the user's layout, renames the first column whose Description exactly equals
            // the old header (case-sensitive), then serializes the whole layout back to XML and
            // saves it. If no column matches, the unchanged XML is still saved.
            int iResult = 0;
            //实例化类
            UserSettingDA userSettingDA = new UserSettingDA();
            //查询用户设置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID.ToString().Trim(), strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                // A settings object with a null GID is treated the same as no settings and yields
                // -3.
                if (userSettingEntity.GID != null)
                {
                    //转换xml
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The saved XML is rebuilt from the entity rather than edited in place, so its
                    // element order is always the one GetSettingXml expects.
                    userSettingEntity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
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

        #endregion

        #region 获取用户设置
        /// <summary>
        /// 用户设置
        /// </summary>
        private string GetUserSettingJson()
        {
            //实例化类
            UserSettingDA userSettingDA = new UserSettingDA();
            //查询用户设置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID.ToString().Trim(), strType);
            GridEntity gridEntity = null;
            StringBuilder strSetting = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    //转换xml
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    // Builds text such as
                    // {"show":20,"columns":[{"name":"PORT","description":"Port","index":0,"width":100,"visible":1}]}.
                    // Names and descriptions are escaped with JavaScriptStringEncode.
                    strSetting.Append("{");
                    // "show" takes PagePreCount, the per-page value, not DefaultPrePageCount.
                    strSetting.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strSetting.Append("\"columns\":");
                    int i = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // Columns are emitted in Index order by asking, for each i from 0 to Count-1,
                    // which column has Index i. With indexes {0,2,3} across three columns, only
                    // index 0 and index 2 are emitted: no column has index 1, and i stops before
                    // 3. If two columns share an index, only the first is emitted.
                    for (; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {
                                StringBuilder strCol = new StringBuilder();
                                strCol.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(item.Name) + "\",");
                                strCol.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                strCol.Append("\"index\":" + item.Index.ToString() + ",");
                                strCol.Append("\"width\":" + item.Width.ToString() + ",");
                                strCol.Append("\"visible\":" + item.VisibleState.ToString());
                                strColumn.Append(strCol.ToString() + "},");
                                break;
                            }
                        }
                    }
                    string strCols = strColumn.ToString().Trim();
                    // The trailing comma is dropped. When no column matches, the result is "[]".
                    if (strCols.EndsWith(","))
                    {
                        strCols = strCols.Substring(0, strCols.Length - 1);
                    }
                    strCols = "[" + strCols + "]";
                    strSetting.Append(strCols);
                    strSetting.Append("}");
                }
                else
                {
                    strSetting.Append("-3");
                }
            }
            else
            {
                strSetting.Append("-3");
            }
            return strSetting.ToString();
        }
        #endregion

        #region 获取用户设置Xml
        //取设置XML
        private GridEntity GetSettingXml(string strXml)
        {
            // Parses the settings XML by position rather than by element name. The root must be
            // the document's first node, with children in the order GID, userid, create-time,
            // columns, group-by, page. That page element holds page-default and then page-pre,
            // which is exactly the order GetUserSettingXml writes.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, the same one GetUserSettingXml's
                // ToString uses, so the saved text parses back only under a matching culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> colEntityCollection = new List<GridColumnEntity>();
                //需要用到的：columns
                int iColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int iColumnIndex = 0; iColumnIndex < iColumnCount; iColumnIndex++)
                {
                    GridColumnEntity colEntity = new GridColumnEntity();
                    colEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[0].InnerText.Trim();
                    colEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[1].InnerText.Trim();
                    colEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[2].InnerText.Trim());
                    colEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[3].InnerText.Trim());
                    // visible is optional. A column with only four children keeps VisibleState at
                    // its default value.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes.Count > 4)
                    {
                        colEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[iColumnIndex].ChildNodes[4].InnerText.Trim());
                    }
                    //加入列集合
                    colEntityCollection.Add(colEntity);
                }
                gridEntity.Columns = colEntityCollection;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // int.Parse on the page values throws on empty or non-numeric text, and the
                // exception reaches the caller.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception tempException)
            {
                throw tempException;
            }
            return gridEntity;
        }
        #endregion

        #region 获取列表总记录页数
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            // Counts code_disport rows under the same filter as the list, so the page count and
            // the rows agree.
            string strSql = string.Format(@"SELECT COUNT(*) FROM code_disport WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim());
            int iPage = logDA.GetPageTotal(strSql);
            return iPage;
        }
        #endregion 获取列表总记录页数

        #region 获取列表信息
        /// <summary>
        /// 获取列表数据信息
        /// </summary>
        /// <returns>视图列表</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            string strSql = "";
            string strShowPage = "";
            string strCurPage = "";
            // Paging applies only when both numbers are positive. Otherwise the else branch
            // returns every filtered row.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSql = string.Format(@"SELECT {0} PORTID,PORT,CNAME,COUNTRY,CHAU,PORTTYPE,LANEGID=(select LANE from code_lanes where GID=code_disport.LANEGID),EDICODE FROM code_disport WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEGID desc,PORT ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. For show=20 and cur=3, the inner
                    // query excludes the top 40 PORTIDs in the same filter and order and then
                    // takes the top 20, giving rows 41 to 60.
                    strCurPage = "top " + (tempShowPage * (tempCurPage - 1));
                    strShowPage = "top " + (tempShowPage);
                    // LANEGID is replaced in the output by the LANE text looked up from
                    // code_lanes, so the client receives the lane name rather than its identifier.
                    strSql = string.Format(@"SELECT PORTID,PORT,CNAME,COUNTRY,CHAU,PORTTYPE,LANEGID=(select LANE from code_lanes where GID=A.LANEGID),EDICODE FROM (SELECT {1} * FROM code_disport WHERE PORTID NOT IN (SELECT {0} PORTID FROM code_disport where 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEGID desc,PORT) " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEGID desc,PORT) AS A", strCurPage, strShowPage);
                }
            }
            else
            {
                strSql = " SELECT PORTID,PORT,CNAME,COUNTRY,CHAU,PORTTYPE,LANEGID=(select LANE from code_lanes where GID=code_disport.LANEGID),EDICODE FROM code_disport WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEGID desc,PORT";
            }
            // The rows are reordered to the user's layout before output. Column 0 stays first and
            // becomes each row's id.
            DataTable table1 = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            strBuilder.Append("{");
            // The output looks like {rows:[{id:"1",data:["…","…"]}]}. The keys rows, id and data
            // are unquoted, so the client has to read it as a JavaScript literal rather than
            // strict JSON.
            strBuilder.Append("rows:[");
            for (int i = 0; i < table1.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(table1.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");
                // data starts at column 1 because column 0 has already been written as the id.
                for (int j = 1; j < table1.Columns.Count; j++)
                {
                    if (j == table1.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(table1.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(table1.Rows[i][j].ToString()) + "\",");
                    }
                }
                // A comma is added between rows but not after the last one. With no rows, the
                // result is {rows:[]}.
                if (i == table1.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }
        #endregion

        #region 查询SeaExportInfoBusiness
        /// <summary>
        /// 获取SeaExportInfoBusiness信息
        /// </summary>
        /// <returns>视图列表</returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder strUserBuilder = new StringBuilder();
            StringBuilder strDataBuilder = new StringBuilder();
            // The COUNT(*) query yields one row with one column, so the id is the count and the
            // inner loop, which starts at column 1, adds nothing. The result is
            // {rows:[{id:"N",userdata:{},data:[]}]}.
            string strSql = string.Format(@"SELECT COUNT(*) FROM code_disport WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim());
            DataTable table1 = logDA.GetExcuteSql(strSql).Tables[0];
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < table1.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + table1.Rows[i][0].ToString() + "\",");
                strUserBuilder.Append("userdata:{");
                strDataBuilder.Append("data:[");
                for (int j = 1; j < table1.Columns.Count; j++)
                {
                    if (j == table1.Columns.Count - 1)
                    {
                        strUserBuilder.Append("\"" + table1.Columns[j].ColumnName + "\":\"" + table1.Rows[i][j].ToString() + "\"");
                        strDataBuilder.Append("\"" + table1.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserBuilder.Append("\"" + table1.Columns[j].ColumnName + "\":\"" + table1.Rows[i][j].ToString() + "\",");
                        strDataBuilder.Append("\"" + table1.Rows[i][j].ToString() + "\",");
                    }
                }
                strUserBuilder.Append("}");
                strDataBuilder.Append("]");
                strBuilder.Append(strUserBuilder.ToString() + ",");
                strBuilder.Append(strDataBuilder);
                if (i == table1.Rows.Count - 1)
                {
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }
        #endregion

        #region 获取字段索引的表
        /// <summary>
        /// 获取字段索引
        /// </summary>
        /// <returns>数据集</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //实例化类
            UserSettingDA userSettingDA = new UserSettingDA();
            //查询用户设置
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID.ToString().Trim(), strType);
            GridEntity gridEntity = null;
            StringBuilder strSetting = new StringBuilder();
            DataTable table = new DataTable();
            if (userSettingEntity != null)
            {
                // Without saved settings, or with a null GID, the query result is returned as-is
                // in query column order.
                if (userSettingEntity.GID != null)
                {
                    //转换xml
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    #region 处理
                    int i = 0;
                    StringBuilder strColumn = new StringBuilder();
                    // The first query column is always copied first, whatever the settings say,
                    // because the list writer treats column 0 as the row id.
                    table.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    int iRow = 0;
                    for (; iRow < tempTable.Rows.Count; iRow++)
                    {
                        DataRow row = table.NewRow();
                        // Values are copied via ToString and then converted back to the column's
                        // type by the DataTable.
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[0].ColumnName].ToString();
                        table.Rows.Add(row);
                    }
                    // Columns are added in the settings' Index order and matched by Name against
                    // query columns 1 to n. A query column not named in the settings is dropped,
                    // and a named column the query lacks is skipped. For example, if CNAME has
                    // index 0 and PORT has index 1, the output is PORTID, CNAME, PORT.
                    for (; gridEntity.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(item.Name))
                                    {
                                        // VisibleState is not checked here, so hidden columns are
                                        // still included. If the same name appears twice in the
                                        // settings, Columns.Add throws DuplicateNameException.
                                        table.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        iRow = 0;
                                        for (; iRow < tempTable.Rows.Count; iRow++)
                                        {
                                            table.Rows[iRow][tempTable.Columns[j].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    #endregion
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
        #endregion

        #region 设置用户设置
        //生成设置的XML
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the layout in the fixed order that GetSettingXml reads by position, and adds
            // no XML declaration, so the root element is the document's first node.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRootNode = xmlDoc.CreateElement("user-settings");
            XmlElement xmlGID = xmlDoc.CreateElement("GID");
            xmlGID.InnerText = gridEntity.GID;
            xmlRootNode.AppendChild(xmlGID);
            XmlElement xmlUserID = xmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlRootNode.AppendChild(xmlUserID);
            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written with the current culture's default format, which
            // GetSettingXml's DateTime.Parse must be able to read.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlRootNode.AppendChild(xmlCreateTime);
            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity col in gridEntity.Columns)
            {
                XmlElement xmlColumn = xmlDoc.CreateElement("column");
                XmlElement xmlColumnName = xmlDoc.CreateElement("name");
                xmlColumnName.InnerText = col.Name;
                xmlColumn.AppendChild(xmlColumnName);
                XmlElement xmlColumnDescription = xmlDoc.CreateElement("description");
                xmlColumnDescription.InnerText = col.Description;
                xmlColumn.AppendChild(xmlColumnDescription);
                XmlElement xmlColumnIndex = xmlDoc.CreateElement("index");
                xmlColumnIndex.InnerText = col.Index.ToString();
                xmlColumn.AppendChild(xmlColumnIndex);
                XmlElement xmlColumnWidth = xmlDoc.CreateElement("width");
                xmlColumnWidth.InnerText = col.Width.ToString();
                xmlColumn.AppendChild(xmlColumnWidth);
                // visible is always written, so settings saved here always have the fifth child
                // that GetSettingXml treats as optional.
                XmlElement xmlColumnVisible = xmlDoc.CreateElement("visible");
                xmlColumnVisible.InnerText = col.VisibleState.ToString();
                xmlColumn.AppendChild(xmlColumnVisible);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlRootNode.AppendChild(xmlColumns);
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlRootNode.AppendChild(xmlGroupBy);
            XmlElement xmlPage = xmlDoc.CreateElement("page");
            XmlElement xmlPageDefault = xmlDoc.CreateElement("page-default");
            // page-default must come before page-pre, because the reader takes child 0 as
            // DefaultPrePageCount and child 1 as PagePreCount.
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);
            XmlElement xmlPagePre = xmlDoc.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPagePre);
            xmlRootNode.AppendChild(xmlPage);
            xmlDoc.AppendChild(xmlRootNode);
            return xmlDoc;
        }
        #endregion
    }
}
