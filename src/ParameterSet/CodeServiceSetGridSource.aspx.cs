/*
 * Serves the service grid over query-string requests: Page_Load reads the session user, a handle,
 * paging numbers and an optional SERVICE filter, and writes one plain-text answer. The filter is
 * stored in ViewState["hid_sel"] as an SQL fragment that both the count query and the page query
 * append, so the total and the rows agree. The user's grid setting, stored as XML under strUserID
 * and strType, is parsed positionally by GetSettingXml. It supplies the column list for "setting",
 * reorders the "list" columns through GetSqlDataIndex, and is edited and rewritten via
 * GetUserSettingXml for "rename".
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Xsl;
using System.Collections.Generic;
using CalbeRo.Models;
using CalbeRo.EntityDA;
namespace CalbeRo.ParameterSet
{
    public partial class CodeServiceSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// 创建Unicode编码类对象
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();
        /// <summary>
        /// 当前页
        /// </summary>
        private Int32 iCurrentPage;

        /// <summary>
        /// 每页显示页码数
        /// </summary>
        private Int32 iShowPage;

        /// <summary>
        /// 请求句柄
        /// </summary>
        private String strHandle;

        /// <summary>
        /// 表头旧名称
        /// </summary>
        private String strOldHeader;

        /// <summary>
        /// 表头新名称
        /// </summary>
        private String strNewHeader;

        /// <summary>
        /// Session user ID filled in by Page_Load. Every setting lookup and save below is keyed on
        /// it.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type key passed with strUserID whenever the grid setting is loaded or saved,
        /// keeping this grid's record apart from records the same user has under other type values.
        /// </summary>
        private string strType = "38";

        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing session user sends the request to the error page and stops here. All later
            // setting calls depend on strUserID having been set first.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The handle is normalised to trimmed lowercase once, so the comparisons below match
            // any casing or surrounding spaces. With no handle, nothing is written.
            if (Request.QueryString["handle"] != null)
            {
                //根据句柄判断 用分支查询（列表视图、文件视图、表格视图、列设置）
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // A non-numeric cur_page or show_page makes int.Parse throw and ends the request with
            // an error. When absent, the field stays 0, which GetLogContent reads as "return all
            // rows".
            if (Request.QueryString["cur_page"] != null)
            {
                //当前页
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                //每页显示页码数
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // Reset on every load so the fragment reflects only this request's SERVICE parameter.
            // Each appended condition starts with " and " because the queries place it after
            // "WHERE 1=1".
            ViewState["hid_sel"] = "";
       
            //服务名称
            if (Request.QueryString["SERVICE"] != null
                && Request.QueryString["SERVICE"].ToString().Trim() != "")
            {
                // Regex.Unescape resolves backslash escapes sent by the client. The UTF-16
                // encode-and-decode round trip returns the same text for well-formed input.
                String str_SERVICE = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape((Request.QueryString["SERVICE"].ToString().Trim()))));
                // Quotes are doubled so the value cannot close the SQL literal early. For example,
                // a value of Men's yields " and SERVICE like '%Men''s%'", which matches any
                // SERVICE containing that text.
                str_SERVICE = str_SERVICE.Replace("'", "''");
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and SERVICE like " + "'%" + str_SERVICE + "%'";
            }

           
            String ret = "";

            //根据请求句柄判断并分支处理
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        ret = "-2";
                    }
                }

                // Only one handle value exists per request, so at most one of these separate ifs
                // writes output. Any other handle produces an empty response.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    //User-Settings用户设置信息
                    Response.Write(GetUserSettingJson());
                }
                // Writes the count of matching records, not a number of pages.
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    //Paging页码数
                    Response.Write(GetPageInfo().ToString());
                }

                // show_page is passed first and cur_page second, matching GetLogContent's
                // parameter order.
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    //List视图
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                // Both headers are required. They are unescaped but not trimmed or quote-doubled,
                // because they only meet the setting XML, never SQL.
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null
                        && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding oldUnicode = new UnicodeEncoding();
                        strOldHeader = oldUnicode.GetString(oldUnicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = oldUnicode.GetString(oldUnicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 signals a missing old_header or new_header.
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                ret = "-1";
            }
        }

        /// <summary>
        /// 修改列头名称
        /// </summary>
        /// <param name="tempOldHeader">旧列头名称</param>
        /// <param name="tempNewHeader">新列头名称</param>
        /// <returns>修改语句执行后影响行数（返回-3则修改原MODIFIED_COLUMNS为空）</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int result = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            // Looks up the same setting record as the other handlers. A missing record or a null
            // GID skips the save and yields -3.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // The match against Description is exact and case-sensitive, and only the
                    // first matching column is renamed.
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole setting is reserialised and saved even if no column matched. The
                    // save call's result becomes the return value.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    result = userSettingDA.UpdateUserSetting(userSettingEntity);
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

        /// <summary>
        /// 获取用户量身定做配置
        /// </summary>
        /// <returns>用户设置JSON</returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            // Read anew on each call by strUserID and strType. When no record exists or its GID is
            // null, the answer is the text "-3" rather than JSON.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    strBuilder.Append("{");
                    // The user's page size goes out as an unquoted number under "show".
                    strBuilder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strBuilder.Append("\"columns\":");
                    int index = 0;
                    StringBuilder columnsBuilder = new StringBuilder();
                    // Orders output by Index: position p emits the first column whose Index equals
                    // p, for p from 0 to Count-1. Columns with Index values 1, 0 come out as the
                    // Index-0 column and then the Index-1 column. An out-of-range or repeated
                    // Index is omitted.
                    for (; index < gridEntity.Columns.Count; index++)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == index)
                            {
                                StringBuilder subBuilder = new StringBuilder();
                                subBuilder.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Name) + "\",");
                                subBuilder.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                subBuilder.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                subBuilder.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                // The visible flag is emitted as a bare integer.
                                subBuilder.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());
                                columnsBuilder.Append(subBuilder.ToString() + "},");
                                break;
                            }
                        }
                    }

                    // Drops the comma left after the last column object. If no column matched, the
                    // array is empty: "[]".
                    string strColumns = columnsBuilder.ToString().Trim();
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }
                    strColumns = "[" + strColumns + "]";
                    strBuilder.Append(strColumns);
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("-3");
                }
            }
            else
            {
                strBuilder.Append("-3");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 把字符串解析为配置文件对象
        /// </summary>
        /// <param name="strXml">字符串</param>
        /// <returns>GridEntity配置文件对象</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Reads by position only. The root must be the document's first node, with
                // children GID, userid, create-time, columns, group-by and page in that order,
                // which is the order GetUserSettingXml writes.
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> ilListGridColumn = new List<GridColumnEntity>();
                for (int index = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count, indexI = 0; indexI < index; indexI++)
                {
                    GridColumnEntity subGridColumnEntity = new GridColumnEntity();
                    subGridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes[0].InnerText.Trim();
                    subGridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes[1].InnerText.Trim();
                    // Index and Width go through int.Parse. A bad number or a missing child
                    // throws, and the exception propagates out of every handler that reads the
                    // setting.
                    subGridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes[2].InnerText.Trim());
                    subGridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes[3].InnerText.Trim());
                    // A column with only four children has no visible element, and VisibleState
                    // keeps the value a fresh GridColumnEntity starts with.
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes.Count > 4)
                    {
                        subGridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[indexI].ChildNodes[4].InnerText.Trim());
                    }
                    ilListGridColumn.Add(subGridColumnEntity);
                }
                gridEntity.Columns = ilListGridColumn;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element's first child is the default page size and its second is the
                // current page size, which GetUserSettingJson sends as "show".
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }


        /// <summary>
        /// 根据条件查询分页总数
        /// </summary>
        /// <returns>分页总数</returns>
        private int GetPageInfo()
        {
            // Counts code_service rows under the same hid_sel filter that GetLogContent applies,
            // so the total matches the list results.
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            //取得总条数的SQL语句
            string strCountSql = string.Format("SELECT COUNT(*) FROM code_service WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            //执行SQL语句得到总条数
            int icount = logDA.GetPageTotal(strCountSql);
            //返回记录总数
            return icount;
        }

        /// <summary>
        /// 获取列表显示内容
        /// </summary>
        /// <param name="tempShowPage">显示页数（当前页大于0方可生效）</param>
        /// <param name="tempCurPage">当前页面（当前页大于0方可生效）</param>
        /// <returns>指定页显示条数</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            string strSql = "";
            string strFirstShow = "";
            string strTopCondition = "";
            // Paging applies only when both numbers are above zero. Otherwise every matching row
            // is returned in SERVICE order.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                //当前页与每页显示数均大于0
                if (tempCurPage == 1)
                {
                    // The first page simply takes TOP show_page of the filtered rows sorted by
                    // SERVICE.
                    strSql = string.Format("SELECT {0} GID,SERVICE FROM code_service WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY SERVICE ", "top " + tempShowPage);
                }
                else
                {
                    // Skip count and page size for later pages. With show_page 10 and cur_page 4,
                    // the skip is 30, so the query returns rows 31 to 40.
                    strTopCondition = "top " + (tempShowPage * (tempCurPage - 1));
                    strFirstShow = "top " + tempShowPage;
                    // The inner subquery gathers the GIDs of the rows to skip in SERVICE order.
                    // The outer query takes the next TOP show rows whose GID is not among them.
                    // The filter is repeated in both so they draw from the same filtered set.
                    strSql = string.Format("SELECT GID,SERVICE FROM (SELECT {1} * FROM code_service WHERE GID NOT IN (SELECT {0} GID FROM code_service where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY SERVICE) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY SERVICE) AS A", strTopCondition, strFirstShow);
                }
            }
            else
            {
                strSql = " SELECT GID,SERVICE FROM code_service WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY SERVICE";
            }
            // The result's first table is reordered by GetSqlDataIndex before output, so the data
            // arrays follow the user's column order.
            DataTable dtSeaExSERVICEInfoBusiness = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            // Output is a JavaScript object literal with unquoted keys:
            // {rows:[{id:"…",data:[…]},…]}. No rows produce {rows:[]}.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int rowIndex = 0; rowIndex < dtSeaExSERVICEInfoBusiness.Rows.Count; rowIndex++)
            {
                // Column 0 supplies the row id. Every value is passed through
                // JavaScriptStringEncode before it is quoted.
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][0].ToString()) + "\",");
                strBuilder.Append("data:[");
                // Data values start at column 1. Commas separate values and rows, with none after
                // the last of either.
                for (int columnIndex = 1; columnIndex < dtSeaExSERVICEInfoBusiness.Columns.Count; columnIndex++)
                {
                    if (columnIndex == dtSeaExSERVICEInfoBusiness.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\",");
                    }
                }
                if (rowIndex == dtSeaExSERVICEInfoBusiness.Rows.Count - 1)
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

        /// <summary>
        /// 返回JSON格式List字符串
        /// </summary>
        /// <returns>JSON格式List字符串</returns>
        private string GetSeaExSERVICEInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder projectBuilder = new StringBuilder();
            StringBuilder userdataBuilder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            //取得总条数的SQL语句
            string strCountSql = string.Format("SELECT COUNT(*) FROM code_service WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());

            //执行SQL得到DataTable数组
            DataTable dtSeaExSERVICEInfoBusiness = logDA.GetExcuteSql(strCountSql).Tables[0];
            projectBuilder.Append("{");
            projectBuilder.Append("rows:[");
            for (int rowIndex = 0; rowIndex < dtSeaExSERVICEInfoBusiness.Rows.Count; rowIndex++)
            {
                projectBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][0].ToString()) + "\",");
                userdataBuilder.Append("userdata:{");
                dataBuilder.Append("data:[");
                for (int columnIndex = 1; columnIndex < dtSeaExSERVICEInfoBusiness.Columns.Count; columnIndex++)
                {
                    if (columnIndex == dtSeaExSERVICEInfoBusiness.Columns.Count - 1)
                    {
                        userdataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Columns[columnIndex].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\"");
                        dataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\"");
                    }
                    else
                    {
                        userdataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Columns[columnIndex].ColumnName) + "\":\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\",");
                        dataBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dtSeaExSERVICEInfoBusiness.Rows[rowIndex][columnIndex].ToString()) + "\",");
                    }
                }
                userdataBuilder.Append("}");
                dataBuilder.Append("]");
                projectBuilder.Append(userdataBuilder.ToString() + ",");
                projectBuilder.Append(dataBuilder.ToString());
                if (rowIndex == dtSeaExSERVICEInfoBusiness.Rows.Count - 1)
                {
                    projectBuilder.Append("}");
                }
                else
                {
                    projectBuilder.Append("},");
                }
            }
            projectBuilder.Append("]");
            projectBuilder.Append("}");
            return projectBuilder.ToString();
        }


        /// <summary>
        /// 获取Sql查询后数据
        /// </summary>
        /// <param name="tempTable">Sql查询后返回的实体对象</param>
        /// <returns>根据用户量身定做更改后的有序实体对象</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a table holding column 0 followed by the setting's columns in Index order.
            // With no record or a null GID, the query table is returned as is.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBuilder = new StringBuilder();
            DataTable resultTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int gridColumnindex = 0;
                    StringBuilder columnsBuilder = new StringBuilder();
                    // Column 0 is kept as the first column because GetLogContent uses it as the
                    // row id. A row is added here for each source row so later columns can be
                    // filled by position.
                    resultTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int tableRowIndex = 0; tableRowIndex < tempTable.Rows.Count; tableRowIndex++)
                    {
                        DataRow dataRow = resultTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[tableRowIndex][tempTable.Columns[0].ColumnName].ToString();
                        resultTable.Rows.Add(dataRow);
                    }
                    // For each setting position, the first setting column with that Index is
                    // matched by name against query columns from 1 on. Query columns GID, SERVICE
                    // with a setting that names only SERVICE give GID, SERVICE. A setting that
                    // names nothing present leaves only GID.
                    for (; gridEntity.Columns.Count > gridColumnindex; gridColumnindex++)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == gridColumnindex)
                            {
                                for (int tableColumnIndex = 1; tableColumnIndex < tempTable.Columns.Count; tableColumnIndex++)
                                {
                                    if (tempTable.Columns[tableColumnIndex].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        resultTable.Columns.Add(tempTable.Columns[tableColumnIndex].ColumnName, tempTable.Columns[tableColumnIndex].DataType);
                                        for (int tableRowIndex = 0; tableRowIndex < tempTable.Rows.Count; tableRowIndex++)
                                        {
                                            // Values are copied through ToString, row by row, into
                                            // the same positions in resultTable.
                                            resultTable.Rows[tableRowIndex][tempTable.Columns[tableColumnIndex].ColumnName] = tempTable.Rows[tableRowIndex][tempTable.Columns[tableColumnIndex].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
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
            return resultTable;
        }

        /// <summary>
        /// 把配置文件对象转换为XML
        /// </summary>
        /// <param name="gridEntity">配置文件对象</param>
        /// <returns>XML</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Element order must match the positions GetSettingXml reads: GID, userid,
            // create-time, columns, group-by, then page. The document gets no declaration, so the
            // root stays its first node.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement xmlUserSettings = xmlDocument.CreateElement("user-settings");
            XmlElement xmlGid = xmlDocument.CreateElement("GID");
            xmlGid.InnerText = gridEntity.GID;
            xmlUserSettings.AppendChild(xmlGid);
            XmlElement xmlUserId = xmlDocument.CreateElement("userid");
            xmlUserId.InnerText = gridEntity.UserID;
            xmlUserSettings.AppendChild(xmlUserId);
            XmlElement xmlCreateTime = xmlDocument.CreateElement("create-time");
            // Written with the current culture's DateTime.ToString format, which DateTime.Parse
            // reads back when the setting is loaded.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSettings.AppendChild(xmlCreateTime);
            XmlElement xmlColumns = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement xmlColumn = xmlDocument.CreateElement("column");
                XmlElement xmlStrName = xmlDocument.CreateElement("name");
                xmlStrName.InnerText = gridColumnEntity.Name;
                xmlColumn.AppendChild(xmlStrName);
                XmlElement xmlDescription = xmlDocument.CreateElement("description");
                xmlDescription.InnerText = gridColumnEntity.Description;
                xmlColumn.AppendChild(xmlDescription);
                XmlElement xmlIndex = xmlDocument.CreateElement("index");
                xmlIndex.InnerText = gridColumnEntity.Index.ToString();
                xmlColumn.AppendChild(xmlIndex);
                XmlElement xmlWidth = xmlDocument.CreateElement("width");
                xmlWidth.InnerText = gridColumnEntity.Width.ToString();
                xmlColumn.AppendChild(xmlWidth);
                XmlElement xmlVisible = xmlDocument.CreateElement("visible");
                // visible is always emitted, so settings saved here always carry the optional
                // fifth column child.
                xmlVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                xmlColumn.AppendChild(xmlVisible);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlUserSettings.AppendChild(xmlColumns);
            XmlElement xmlGroupBy = xmlDocument.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlUserSettings.AppendChild(xmlGroupBy);
            XmlElement xmlPage = xmlDocument.CreateElement("page");
            XmlElement xmlDefaultPage = xmlDocument.CreateElement("page-default");
            xmlDefaultPage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlDefaultPage);
            XmlElement xmlPre = xmlDocument.CreateElement("page-pre");
            xmlPre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPre);
            xmlUserSettings.AppendChild(xmlPage);
            xmlDocument.AppendChild(xmlUserSettings);
            return xmlDocument;
        }

    }
}
