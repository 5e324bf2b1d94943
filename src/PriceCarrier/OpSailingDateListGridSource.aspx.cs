/*
 * Serves a client-side grid of op_sailingdate records, answering with plain text chosen by the
 * "handle" query value: a JSON column layout for "setting", a row count for "page", one page of
 * rows for "list", or a column rename for "rename". Page_Load first reads the session identity,
 * the paging numbers and the TITLE, createtime, createtime2 and isissue filters, turning the
 * filters into an SQL fragment kept in ViewState["hid_sel"] that the count and list queries both
 * append. The user's grid layout is stored as XML in a user setting looked up by user ID and
 * strType. GetSettingXml parses that XML, GetUserSettingXml writes it back, and GetSqlDataIndex
 * uses it to reorder and trim the queried columns before GetLogContent renders them. When no
 * setting exists, the setting and rename handles answer -3, while the list keeps the query's own
 * column order.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;
using System.Text.RegularExpressions;

using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Fields are filled in Page_Load and read by the helpers it calls afterwards, so those helpers
    /// depend on Page_Load having run first in the same request.
    /// </summary>
    public class OpSailingDateListGridSource : System.Web.UI.Page
    {
        //输出类型
        private string strType = "42";
        /// <summary>
        /// Appended to each WHERE clause just before the hid_sel filter, so a non-empty value must
        /// begin with a connective such as " and ".
        /// </summary>
        private string strRange = string.Empty;	//范围条件

        private CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        /// <summary>
        /// Used by Page_Load to re-encode each filter value through UTF-16 after Regex.Unescape.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();
        //编辑常量
        private int iCurrentPage;		//当前页,用于记录分页信息			
        /// <summary>
        /// Rows per page; like iCurrentPage it stays 0 when its query value is missing, which sends
        /// GetLogContent to its query that matches no rows.
        /// </summary>
        private int iShowPage;		//每页显示

        /// <summary>
        /// Trimmed, lower-cased handle value; when it is null, Page_Load writes nothing at all.
        /// </summary>
        private string strHandle;		//事件			

        /// <summary>
        /// Key for every user-setting lookup; stays null when the session has no USERID entry.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        private string strOldHeader;		//旧栏头			
        private string strNewHeader;		//新栏头			

        /// <summary>
        /// </summary>		
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //基本参数验证
            if (Session["USERID"] != null)
            {
                // Only the user ID is trimmed; the other session values are kept exactly as
                // stored.
                strUserID = Session["USERID"].ToString().Trim();
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            //获得页面状态
            if (Request.QueryString["handle"] != null)
            {
                // Lower-cased so the branch tests below match whatever case the client sends.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            //获取分页信息
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on non-numeric text, so a malformed cur_page fails the request
                // before any handle runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                // Same rule as cur_page: a non-numeric show_page throws.
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            //会话变量赋值
            ViewState["hid_sel"] = "";
            // Each filter below appends its own " and ..." clause to hid_sel, with single quotes
            // doubled; for example, TITLE=abc with isissue=1 gives " and TITLE like '%abc%' and
            // ISISSUE='1'".
            if (Request.QueryString["TITLE"] != null && Request.QueryString["TITLE"].ToString().Trim()!="")
            {
                string tempTITLE = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["TITLE"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and TITLE like '%" + tempTITLE.Replace("'", "''") + "%'";
            }
            if (Request.QueryString["createtime"] != null && Request.QueryString["createtime"].ToString().Trim() != "")
            {
                string tempcreatetime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["createtime"].ToString().Trim())));
                // convert(char(10),createtime,20) keeps only the yyyy-mm-dd part of createtime, so
                // the bound is compared as text and must use that form; the lower bound includes
                // its whole day.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),createtime,20)>='" + tempcreatetime.Replace("'", "''") + "'";
            }
            if (Request.QueryString["createtime2"] != null && Request.QueryString["createtime2"].ToString().Trim() != "")
            {
                string tempcreatetime2 = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["createtime2"].ToString().Trim())));
                // Upper bound, compared the same way and also inclusive of its whole day.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),createtime,20)<='" + tempcreatetime2.Replace("'", "''") + "'";
            }
            if (Request.QueryString["isissue"] != null && Request.QueryString["isissue"].ToString().Trim() != "")
            {
                string tempISISSUE = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["isissue"].ToString().Trim())));
                // The value 9 means no issue filter, so only other values add a clause.
                if (!tempISISSUE.Trim().Equals("9"))
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + " and ISISSUE='" + tempISISSUE.Replace("'", "''") + "'";
                }
            }
            // Each handle writes one bare value as the whole response; an unrecognised handle
            // writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                else if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the filtered row count as a plain number.
                    Response.Write(GetPageInfo().ToString());
                }
                else if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Uses the paging values parsed above; zero or missing ones produce an empty
                    // rows array.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                else if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present, otherwise the reply is -1.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding tempUnicodeEncoding = new UnicodeEncoding();

                        // Unlike the other query values these are not trimmed; UpdateColumnHeader
                        // compares them exactly with the stored descriptions, which GetSettingXml
                        // trims.
                        strOldHeader = tempUnicodeEncoding.GetString(tempUnicodeEncoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = tempUnicodeEncoding.GetString(tempUnicodeEncoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        // Writes UpdateUserSetting's result, or -3 when no setting is found.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));

                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
        }


        /// <summary>
        /// 更新栏头描述
        /// </summary>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;

            UserSettingDA tempUserSettingDA = new UserSettingDA();
            // Looks up the setting by user ID and strType; a null result and a null GID both count
            // as not found.
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity tempGridEntity = null;

            if (tempUserSettingEntity != null)
            {
                if (tempUserSettingEntity.GID != null)
                {
                    //获得UserSetting
                    tempGridEntity = GetSettingXml(tempUserSettingEntity.Xml);

                    // GetSettingXml fills VisibleState from the stored XML, so the saved XML keeps
                    // the visibility stored before.
                    foreach (GridColumnEntity tempGridColumnEntity in tempGridEntity.Columns)
                    {
                        // Only the first column whose description equals the old header is
                        // renamed; if none matches, the XML is still rebuilt and saved with no
                        // change.
                        if (tempGridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            tempGridColumnEntity.Description = tempNewHeader;

                            break;
                        }
                    }

                    // Rebuilds the whole XML from the entity, which also rewrites create-time as
                    // DateTime.ToString text in the current culture.
                    tempUserSettingEntity.Xml = GetUserSettingXml(tempGridEntity).OuterXml;

                    //更新
                    iResult = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
                }
                else
                {
                    // -3 is the not-found code shared with GetUserSettingJson.
                    iResult = -3;
                }
            }
            else
            {
                //未找到用户栏头数据
                iResult = -3;
            }

            return iResult;
        }


        /// <summary>
        /// 获取用户页面设置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA tempUserSettingDA = new UserSettingDA();
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity tempGridEntity = null;

            StringBuilder tempStringBuilder = new StringBuilder();

            if (tempUserSettingEntity != null)
            {
                if (tempUserSettingEntity.GID != null)
                {
                    //获得UserSetting
                    tempGridEntity = GetSettingXml(tempUserSettingEntity.Xml);

                    tempStringBuilder.Append("{");
                    // "show" carries PagePreCount, not DefaultPrePageCount.
                    tempStringBuilder.Append("\"show\":" + tempGridEntity.PagePreCount + ",");

                    tempStringBuilder.Append("\"columns\":");

                    int i = 0;
                    StringBuilder tempColumnStringBuilder = new StringBuilder();
                    StringBuilder tempAColumnStringBuilder;
                    // Emits columns in Index order. For each i from 0 to Count-1 it takes the
                    // first column whose Index equals i, so an index that is missing or out of
                    // range is skipped, and a duplicate index outputs only its first column. For
                    // example, stored indexes 2,0,1 come out in the order 0,1,2.
                    while (tempGridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempGridColumnEntity in tempGridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == i)
                            {
                                tempAColumnStringBuilder = new StringBuilder();

                                // Text fields are JavaScript-string-encoded; index, width and
                                // visible are written as bare numbers.
                                tempAColumnStringBuilder.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(tempGridColumnEntity.Name) + "\",");
                                tempAColumnStringBuilder.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(tempGridColumnEntity.Description) + "\",");
                                tempAColumnStringBuilder.Append("\"index\":" + tempGridColumnEntity.Index.ToString() + ",");
                                tempAColumnStringBuilder.Append("\"width\":" + tempGridColumnEntity.Width.ToString() + ",");
                                // Written as the number parsed from the visible element, not as
                                // true or false.
                                tempAColumnStringBuilder.Append("\"visible\":" + tempGridColumnEntity.VisibleState.ToString() + "");

                                tempColumnStringBuilder.Append(tempAColumnStringBuilder.ToString() + "},");

                                break;
                            }
                        }

                        i++;
                    }

                    // The trailing comma is dropped so the array is valid JSON; with no matched
                    // columns the result is [].
                    string tempColumns = tempColumnStringBuilder.ToString().Trim();
                    if (tempColumns.EndsWith(","))
                    {
                        tempColumns = tempColumns.Substring(0, tempColumns.Length - 1);
                    }

                    tempColumns = "[" + tempColumns + "]";

                    tempStringBuilder.Append(tempColumns);

                    tempStringBuilder.Append("}");
                }
                else
                {
                    // -3 is written as the whole body instead of an object.
                    tempStringBuilder.Append("-3");
                }
            }
            else
            {
                //未找到用户栏头数据
                tempStringBuilder.Append("-3");
            }

            return tempStringBuilder.ToString();
        }

        /// <summary>
        /// 获取页面XML栏头设置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            // Reads nodes by position, not by name. The document must start with its root element.
            // Under the root, children 0 to 2 are gid, userid and create-time, child 3 holds the
            // columns, child 4 is group-by and child 5 holds the two page counts. This matches the
            // order in which GetUserSettingXml writes them.
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, the same one ToString used when the XML
                // was written.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> tempGridColumnEntityList = new List<GridColumnEntity>();

                int iColle = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < iColle; i++)
                {
                    GridColumnEntity tempGridColumnEntity = new GridColumnEntity();

                    tempGridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempGridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempGridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempGridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // ChildNodes[4] is null for a column stored without a visible element, which
                    // leaves VisibleState at its default.
                    XmlNode tempVisibleNode = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4];
                    if (tempVisibleNode != null)
                    {
                        tempGridColumnEntity.VisibleState = int.Parse(tempVisibleNode.InnerText.Trim());
                    }

                    tempGridColumnEntityList.Add(tempGridColumnEntity);
                }

                gridEntity.Columns = tempGridColumnEntityList;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse failure reaches the caller; the method returns nothing on
                // error.
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// 获取分页信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA tempLogDA = new LogDA();

            StringBuilder tempStringBuilder = new StringBuilder();
            // Uses the same ISDELETE, strRange and hid_sel conditions as GetLogContent, so the
            // count covers exactly the rows that can be paged through.
            string tempCountSql = "SELECT COUNT(*) FROM op_sailingdate where ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim();
            int iRowCount = tempLogDA.GetPageTotal(tempCountSql);

            return iRowCount;
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA tempLogDA = new LogDA();

            StringBuilder tempStringBuilder = new StringBuilder();

            //基本参数验证
            string tempSqlContent = "";
            string tempSubSQL = "";
            string tempSubSQL2 = "";
            // A zero or negative page size or page number falls to the else branch, whose query
            // matches no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page is simply the newest ShowPage rows by CREATETIME.
                if (tempCurPage == 1)
                {
                    tempSqlContent = "SELECT " + "top " + tempShowPage + " GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),CREATETIME FROM op_sailingdate where ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CREATETIME DESC";
                }
                else
                {
                    // Later pages exclude the first ShowPage*(CurPage-1) GIDs in CREATETIME order
                    // with NOT IN and then take the next ShowPage rows; for example, a page size
                    // of 20 on page 3 excludes the top 40 and returns up to 20.
                    tempSubSQL = "top " + (tempShowPage * (tempCurPage - 1));
                    tempSubSQL2 = "top " + tempShowPage;

                    // GID must stay the first selected column, because GetSqlDataIndex and the row
                    // writer below treat column 0 as the row id; the CASE maps only 'False' and
                    // 'True', and any other ISISSUE value gives NULL.
                    tempSqlContent = "SELECT GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),CREATETIME " +
                        "FROM (SELECT " + tempSubSQL2 + " * FROM op_sailingdate WHERE ISDELETE=0 and GID NOT IN " +
                        "(SELECT " + tempSubSQL + " GID FROM op_sailingdate where  ISDELETE=0 " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CREATETIME DESC ) " + strRange + ViewState["hid_sel"].ToString().Trim() + " ORDER BY CREATETIME DESC) AS A ";
                }
            }
            else
            {
                // 1<0 keeps the column set but returns no rows, so the reply becomes {rows:[]}.
                tempSqlContent = "SELECT GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TITLE,CREATEUSER=(select SHOWNAME from [user] where GID=op_sailingdate.CREATEUSER),CREATETIME FROM op_sailingdate where 1<0";
            }

            // Reorders and trims the result columns by the user's grid setting before output.
            DataTable tempDataTable = GetSqlDataIndex(tempLogDA.GetExcuteSql(tempSqlContent).Tables[0]);

            // The reply is a JavaScript object literal with unquoted keys rows, id and data, not
            // strict JSON.
            tempStringBuilder.Append("{");

            tempStringBuilder.Append("rows:[");

            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                tempStringBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempDataTable.Rows[i][0].ToString()) + "\",");

                tempStringBuilder.Append("data:[");
                // Each data array starts with a fixed "0" cell ahead of the columns after GID; for
                // example, columns GID, TITLE, CREATETIME give {id:"g",data:["0","t","c"]}.
                tempStringBuilder.Append("\"0\",");
                for (int k = 1; k < tempDataTable.Columns.Count; k++)
                {
                    if (k == tempDataTable.Columns.Count - 1)
                    {
                        tempStringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDataTable.Rows[i][k].ToString()) + "\"");
                    }
                    else
                    {
                        tempStringBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(tempDataTable.Rows[i][k].ToString()) + "\",");
                    }
                }
                // Commas go only between rows, so the last row closes with "]}".
                if (i == tempDataTable.Rows.Count - 1)
                {
                    tempStringBuilder.Append("]}");
                }
                else
                {
                    tempStringBuilder.Append("]},");
                }
            }
            tempStringBuilder.Append("]");

            tempStringBuilder.Append("}");

            return tempStringBuilder.ToString();
        }


        /// <summary>
        /// 获取数据表序列数据
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA tempUserSettingDA = new UserSettingDA();
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity tempGridEntity = null;

            StringBuilder tempStringBuilder = new StringBuilder();

            DataTable tempNewDataTable = new DataTable();

            if (tempUserSettingEntity != null)
            {
                if (tempUserSettingEntity.GID != null)
                {
                    //获得UserSetting
                    tempGridEntity = GetSettingXml(tempUserSettingEntity.Xml);

                    int i = 0;
                    StringBuilder tempColumnStringBuilder = new StringBuilder();

                    // Column 0 (GID) is copied first whatever the setting says, and one new row is
                    // created per source row, so later columns can be filled by the same row
                    // position j.
                    tempNewDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    int j = 0;
                    for (j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow tempDataRow = tempNewDataTable.NewRow();
                        tempDataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tempNewDataTable.Rows.Add(tempDataRow);
                    }

                    // Uses the same Index-ordered scan as GetUserSettingJson. For each index it
                    // takes the first setting column with that Index and copies the source column
                    // whose name equals its Name, never looking at column 0. Setting columns with
                    // no matching source column, and source columns not named in the setting, are
                    // left out.
                    while (tempGridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempGridColumnEntity in tempGridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == i)
                            {
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(tempGridColumnEntity.Name))
                                    {
                                        tempNewDataTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);

                                        for (j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Empty DateTime values are skipped so the cell stays
                                            // DBNull, because storing an empty string in a
                                            // DateTime column fails conversion.
                                            if (tempTable.Columns[k].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                // Values go in as text, and DataTable converts them
                                                // back to the column's type.
                                                tempNewDataTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                            }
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
                    // Without a usable setting, the query's own columns and order are returned.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return tempNewDataTable;
        }


        /// <summary>
        /// 为页面设置Xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in the fixed order that GetSettingXml reads by position, so adding
            // or moving an element here needs the same change there.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement xmlRootElement = xmlDoc.CreateElement("user-settings");

            //GID
            XmlElement xmlGIDElement = xmlDoc.CreateElement("gid");
            xmlGIDElement.InnerText = gridEntity.GID;

            xmlRootElement.AppendChild(xmlGIDElement);

            //USER
            XmlElement xmlUserIDElement = xmlDoc.CreateElement("userid");
            xmlUserIDElement.InnerText = gridEntity.UserID;

            xmlRootElement.AppendChild(xmlUserIDElement);

            //CREATETIME
            XmlElement xmlCreateTimeElement = xmlDoc.CreateElement("create-time");
            // Current-culture text, read back later with DateTime.Parse.
            xmlCreateTimeElement.InnerText = gridEntity.CreateTime.ToString();

            xmlRootElement.AppendChild(xmlCreateTimeElement);

            XmlElement xmlColumns = xmlDoc.CreateElement("columns");

            XmlElement xmlColumn;
            XmlElement xmlColumnName;
            XmlElement xmlColumnDescription;
            XmlElement xmlColumnIndex;
            XmlElement xmlColumnWidth;
            XmlElement xmlColumnVisible;

            foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
            {
                xmlColumn = xmlDoc.CreateElement("column");

                xmlColumnName = xmlDoc.CreateElement("name");
                xmlColumnName.InnerText = tempGridColumnEntity.Name;
                xmlColumn.AppendChild(xmlColumnName);

                xmlColumnDescription = xmlDoc.CreateElement("description");
                xmlColumnDescription.InnerText = tempGridColumnEntity.Description;
                xmlColumn.AppendChild(xmlColumnDescription);

                xmlColumnIndex = xmlDoc.CreateElement("index");
                xmlColumnIndex.InnerText = tempGridColumnEntity.Index.ToString();
                xmlColumn.AppendChild(xmlColumnIndex);

                xmlColumnWidth = xmlDoc.CreateElement("width");
                xmlColumnWidth.InnerText = tempGridColumnEntity.Width.ToString();
                xmlColumn.AppendChild(xmlColumnWidth);

                // visible is written for every column, so a column loaded without it gains one
                // after a save.
                xmlColumnVisible = xmlDoc.CreateElement("visible");
                xmlColumnVisible.InnerText = tempGridColumnEntity.VisibleState.ToString();
                xmlColumn.AppendChild(xmlColumnVisible);


                xmlColumns.AppendChild(xmlColumn);
            }

            xmlRootElement.AppendChild(xmlColumns);

            //GROUPBY
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;

            xmlRootElement.AppendChild(xmlGroupBy);

            XmlElement xmlPage = xmlDoc.CreateElement("page");

            //PAGEDEFAULT
            XmlElement xmlPageDefaultElement = xmlDoc.CreateElement("page-default");
            xmlPageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();

            xmlPage.AppendChild(xmlPageDefaultElement);

            //PAGEPRE
            XmlElement xmlPagePreElement = xmlDoc.CreateElement("page-pre");
            xmlPagePreElement.InnerText = gridEntity.PagePreCount.ToString();

            xmlPage.AppendChild(xmlPagePreElement);

            xmlRootElement.AppendChild(xmlPage);
            // No XML declaration is added, which keeps the root at ChildNodes[0] for
            // GetSettingXml.
            xmlDoc.AppendChild(xmlRootElement);

            return xmlDoc;
        }
    }
}
