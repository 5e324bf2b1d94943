/*
 * Serves the data requests for a client-contact grid. Each request needs a user id in session,
 * reads the handle and paging query values, and builds a row filter from the user's visible range.
 * It then writes one plain-text response chosen by handle: the column settings as JSON, the result
 * of a count query, one page of contact rows, or a column-rename result code. The per-user grid
 * layout is stored as XML in the user setting of type strType. GetSettingXml parses it,
 * GetUserSettingXml writes it back, and GetSqlDataIndex uses it to reorder query columns.
 * Page_Load must set strLINKID and strRange before GetPageInfo or GetLogContent run, since both
 * are spliced into their SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
    public partial class CRMClientContactAllListGridSource : System.Web.UI.Page
    {
        #region 函数
        /// <summary>
        /// Stays 0 when cur_page is absent, and GetLogContent then runs a query that returns no
        /// rows.
        /// </summary>
        int iCurrentPage;//当前页码
        int iShowPage;//每页显示条数
        /// <summary>
        /// Stays null when no handle is given, and then Page_Load writes nothing.
        /// </summary>
        string strHandle = null;
        /// <summary>
        /// Setting type that GetUserSettingJson, UpdateColumnHeader and GetSqlDataIndex all pass
        /// when loading this user's grid configuration.
        /// </summary>
        string strType = "15";
        public string strUserID;
        /// <summary>
        /// Set only by the rename handle, after Regex.Unescape.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Contact filter appended to both the count query and the list query, so both see the same
        /// set of rows.
        /// </summary>
        private string strLINKID;
        /// <summary>
        /// Range filter built in Page_Load and appended after strLINKID in every contact query.
        /// </summary>
        string strRange = string.Empty;
        RangeDA RangeDA = new RangeDA();
        #endregion

        #region Page_Load
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every handle depends on the session user id, both for the range lookup and for the
            // grid settings.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Hands the request to the error page; the return stops the rest of the method
                // from running with a null strUserID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["handle"] != null)
            {
                // Lowercased here, so handle matching below ignores case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Int32.Parse throws FormatException on non-numeric text; if the parameter is
                // absent, the value stays 0.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Keeps only contacts whose LINKID is a crm_info_client GID starting with
            // "InfoClient".
            strLINKID = " and LINKID in (select GID from crm_info_client where GID like 'InfoClient%')";

            #region 带范围的proc
            // Range code for module "modCRMClientList", which the branches below turn into a SQL
            // fragment.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
            // Code "0" adds no filter. Codes "1" and "3" limit LINKID to the list returned for the
            // user's company or person scope; that string goes straight inside IN(...), so it must
            // be a SQL value list. Code "4" and any unknown code get " and 1<0", which matches no
            // rows.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and LINKID in(" + RangeDA.GetCRMClientListPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            #endregion

            // The handle checks are separate ifs, but the literals differ, so at most one runs; an
            // unknown handle writes an empty response.
            if (strHandle != null)
            {
                //取得表格配置项
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }

                //得到页次
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the integer from GetPageInfo as text.
                    Response.Write(GetPageInfo().ToString());
                }

                //列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Uses the page size and page number parsed above; either one at 0 gives an
                    // empty row list.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                //改列头名
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; otherwise the client gets "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding uniEn = new UnicodeEncoding();
                        strOldHeader = uniEn.GetString(uniEn.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = uniEn.GetString(uniEn.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

            }
        }
        #endregion

        #region 更新表头
        /// <summary>
        /// 更新表头
        /// </summary>
        /// <param name="tempOldHeader">原名字</param>
        /// <param name="tempNewHeader">新名字</param>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Holds -3 when there is no usable setting; otherwise it holds the value returned by
            // UpdateUserSetting.
            int strI = 0;

            UserSettingDA tempUserSetting = new UserSettingDA();
            UserSettingEntity u1 = tempUserSetting.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridInfo = null;

            // A missing record and a record without a GID both give -3.
            if (u1 != null)
            {
                if (u1.GID != null)
                {
                    gridInfo = GetSettingXml(u1.Xml);
                    foreach (GridColumnEntity gridColumnEntity in gridInfo.Columns)
                    {
                        // Exact, case-sensitive match on the displayed header. Only the first
                        // matching column is renamed; if none matches, the unchanged layout is
                        // still saved.
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The layout is turned back into XML in the element order GetSettingXml reads,
                    // so a later load parses it the same way.
                    u1.Xml = (GetUserSettingXml(gridInfo)).OuterXml;
                    strI = tempUserSetting.UpdateUserSetting(u1);
                }
                else
                {
                    strI = -3;
                }
            }
            else
            {
                strI = -3;
            }

            return strI;
        }
        #endregion

        #region 取得表格配置项Json
        /// <summary>
        /// 取得表格配置项
        /// </summary>
        /// <returns>表格配置项Json</returns>
        private string GetUserSettingJson()
        {
            UserSettingDA tempUserSetting = new UserSettingDA();
            UserSettingEntity u1 = tempUserSetting.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridInfo = null;

            StringBuilder sbReturn = new StringBuilder();

            if (u1 != null)
            {
                if (u1.GID != null)
                {
                    gridInfo = GetSettingXml(u1.Xml);
                    // Output shape is
                    // {"show":PagePreCount,"columns":[{name,description,index,width,visible},...]}.
                    sbReturn.Append("{");
                    sbReturn.Append("\"show\":" + gridInfo.PagePreCount + ",");
                    sbReturn.Append("\"columns\":");
                    int i = 0;
                    StringBuilder my = new StringBuilder();
                    // Columns are emitted by Index from 0 to Count-1, taking the first column with
                    // each index. For example, stored indexes 2,0,1 come out in order 0,1,2. A
                    // missing index leaves a gap, and an index at or above Count is never emitted.
                    for (; gridInfo.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridInfo.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                StringBuilder sb = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes and backslashes so the
                                // names cannot break the JSON string.
                                sb.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Name) + "\",");
                                sb.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColumnEntity.Description) + "\",");
                                sb.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                sb.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                // VisibleState is written as a bare number.
                                sb.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());

                                my.Append(sb.ToString() + "},");
                                break;
                            }
                        }
                    }

                    string strData = my.ToString().Trim();
                    // Drops the comma left after the last column; with no columns, the result is
                    // "[]".
                    if (strData.EndsWith(","))
                    {
                        strData = strData.Substring(0, strData.Length - 1);
                    }
                    strData = "[" + strData + "]";
                    sbReturn.Append(strData);
                    sbReturn.Append("}");
                }
                else
                {
                    // The client gets "-3" instead of JSON when no grid setting exists.
                    sbReturn.Append("-3");
                }
            }
            else
            {
                sbReturn.Append("-3");
            }


            return sbReturn.ToString();
        }
        #endregion

        #region 转换表格配置项
        /// <summary>
        /// 转换表格配置项
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridInfo = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // Reads by position, not by element name. The root must be the document's first
                // child, and its children must be gid, userid, create-time, columns, group-by and
                // page, the order GetUserSettingXml writes.
                gridInfo.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridInfo.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching the DateTime.ToString used when the
                // XML is written.
                gridInfo.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> lstColumn = new List<GridColumnEntity>();
                // j caches the number of column elements; each column's five children are read by
                // position.
                for (int i = 0, j = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < j; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    // Each column is read from its five children (name, description, index,
                    // width, visible).
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    lstColumn.Add(gridColumnEntity);
                }

                gridInfo.Columns = lstColumn;

                gridInfo.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default and then page-pre, in that order.
                gridInfo.DefaultPrePageCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridInfo.PagePreCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or index error reaches the caller, so a malformed stored layout fails
                // the whole request.
                throw ex;
            }

            return gridInfo;

        }
        #endregion

        #region 得到页次
        /// <summary>
        /// 得到页次
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logSql = new LogDA();
            // Uses the same ISDELETED, strLINKID and strRange filters as GetLogContent, so the
            // count matches the rows that can be listed.
            string strSql = String.Format(@"SELECT COUNT(*) FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange);

            // GetPageTotal's result is returned unchanged, and Page_Load writes it as text.
            int z = logSql.GetPageTotal(strSql);

            return z;
        }
        #endregion

        #region 得到详细信息Json
        /// <summary>
        /// 得到详细信息Json
        /// </summary>
        /// <param name="tempShowPage">显示页大小</param>
        /// <param name="tempCurPage">当前页面</param>
        /// <returns>详细信息Json</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logSql = new LogDA();
            StringBuilder sbReturn = new StringBuilder();

            string strSql = "";
            string strTopSize = "";
            string strStart = "";

            // Paging needs both values above zero. Otherwise the fallback query returns the same
            // columns with no rows, and the output is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 just takes the newest tempShowPage rows. The LINKID column is
                    // replaced by the client's SHORTNAME through a subquery.
                    strSql = String.Format(@"SELECT {0} GID,LINKID=(select SHORTNAME from crm_info_client where GID=info_client_contact.LINKID),SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Skips the rows on earlier pages. For example, page size 20 on page 3 gives
                    // "top 40" to skip and "top 20" to take, which returns rows 41 to 60 by
                    // MODIFIEDTIME descending.
                    strStart = "top " + (tempShowPage * (tempCurPage - 1)); //从第几条开始，前端一页显示多少条
                    strTopSize = "top " + tempShowPage;//用于显示多少条
                    // The inner select * keeps MODIFIEDTIME available, so the outer query can sort
                    // again after the NOT IN exclusion. The filters appear in both the exclusion
                    // and the outer query, so skipped and taken rows come from the same set.
                    strSql = String.Format(@"SELECT GID,LINKID=(select SHORTNAME from crm_info_client where GID=A.LINKID),SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM (SELECT {1} * FROM info_client_contact WHERE GID NOT IN (SELECT {0} GID FROM info_client_contact where ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC ) and ISDELETED=0 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC) AS A ORDER BY MODIFIEDTIME DESC", strStart, strTopSize);
                }
            }
            else
            {
                strSql = ("SELECT GID,LINKID=(select SHORTNAME from crm_info_client where GID=info_client_contact.LINKID),SHOWNAME,TEL,MOBILE,EMAIL,JOB,SEX,AGE,MARRY,CHILDREN,HOBBIES FROM info_client_contact where 1<0");
            }

            // Columns are reordered to the user's saved layout before output; column 0 stays GID.
            DataTable dtCust = GetSqlDataIndex(logSql.GetExcuteSql(strSql).Tables[0]);
            sbReturn.Append("{");
            // Keys are written unquoted (rows, id, data), as a JavaScript object literal.
            sbReturn.Append("rows:[");
            for (int i = 0; i < dtCust.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id, and the remaining columns fill the data array
                // in table order.
                sbReturn.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][0].ToString()) + "\",");
                sbReturn.Append("data:[");
                for (int j = 1; j < dtCust.Columns.Count; j++)
                {
                    // No comma after the last cell, so the array stays well formed.
                    if (j == dtCust.Columns.Count - 1)
                    {
                        sbReturn.Append("\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        sbReturn.Append("\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Rows are separated by commas, with none after the last.
                if (i == dtCust.Rows.Count - 1)
                {
                    sbReturn.Append("]}");
                }
                else
                {
                    sbReturn.Append("]},");
                }
            }
            sbReturn.Append("]");
            sbReturn.Append("}");
            return sbReturn.ToString();
        }
        #endregion

        #region 表头排序
        /// <summary>
        /// 表头排序
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA tempUserSetting = new UserSettingDA();
            UserSettingEntity u1 = tempUserSetting.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridInfo = null;

            // Built only when a setting exists; otherwise the query table is returned as is.
            DataTable newTable = new DataTable();

            if (u1 != null)
            {
                if (u1.GID != null)
                {
                    gridInfo = GetSettingXml(u1.Xml);
                 
                    int i = 0;

                    // GID is copied first so it stays column 0, which GetLogContent uses as the
                    // row id.
                    newTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    //取得行phid
                    int iRow = 0;
                    // Every row is created first, so the column loops below can write into
                    // newTable.Rows[iRow] by position.
                    for (; iRow < tempTable.Rows.Count; iRow++)
                    {

                        DataRow dr = newTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[0].ColumnName].ToString();
                        newTable.Rows.Add(dr);
                    }

                    // Adds columns in order of saved Index. For example, with SHOWNAME at index 0
                    // and TEL at index 1, the result is GID, SHOWNAME, TEL. Saved names missing
                    // from the query add nothing, and query columns missing from the layout are
                    // dropped.
                    for (; gridInfo.Columns.Count > i; i++)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridInfo.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Matching starts at 1, so GID is never added twice.
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        newTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                                        {
                                            // An empty DateTime value is skipped, because
                                            // assigning "" to a DateTime column would fail; the
                                            // cell stays DBNull.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[iRow][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            // The value is stored as a string, and the DataTable
                                            // converts it back to the column's type.
                                            newTable.Rows[iRow][tempTable.Columns[j].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Only the first column with index i is used, the same rule
                                // GetUserSettingJson follows.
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


            return newTable;
        }

        #endregion

        #region 转换表格配置项为Xml
        /// <summary>
        /// 转换表格配置项为Xml
        /// </summary>
        /// <param name="gridEntity">表格配置项实体</param>
        /// <returns>表格配置项Xml</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Builds the user-settings XML in the element order that GetSettingXml reads by
            // position; adding or reordering elements here also requires changing that parser.
            XmlDocument xmlDoc = new XmlDocument();
            //创建根节点
            XmlElement userSettingsElement = xmlDoc.CreateElement("user-settings");

            //创建GID节点
            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gidElement);

            //创建UserID节点
            XmlElement userIDElement = xmlDoc.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(userIDElement);

            //创建CreateTime节点
            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // Written with the current culture, the same culture DateTime.Parse uses when the XML
            // is read.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(createTimeElement);

            //创建Colunms根节点
            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            //创建Colunm节点
            foreach (GridColumnEntity tempGridColumn in gridEntity.Columns)
            {
                // Each column gets five children in order: name, description, index, width and
                // visible.
                XmlElement columnElement = xmlDoc.CreateElement("column");

                XmlElement nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = tempGridColumn.Name;
                columnElement.AppendChild(nameElement);

                XmlElement descriptionElement = xmlDoc.CreateElement("description");
                descriptionElement.InnerText = tempGridColumn.Description;
                columnElement.AppendChild(descriptionElement);

                XmlElement indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = tempGridColumn.Index.ToString();
                columnElement.AppendChild(indexElement);

                XmlElement widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = tempGridColumn.Width.ToString();
                columnElement.AppendChild(widthElement);
                
                // 是否可见
                XmlElement visibleElement = xmlDoc.CreateElement("visible");
                visibleElement.InnerText = tempGridColumn.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);
                //添加Colunm到Colunms根节点
                columnsElement.AppendChild(columnElement);
            }
            //添加Colunms根节点到user-settings根节点
            userSettingsElement.AppendChild(columnsElement);


            //创建GroupBy节点
            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(groupByElement);

            //创建page根节点
            XmlElement pageElement = xmlDoc.CreateElement("page");

            //创建page-default节点
            XmlElement pagedefaultElement = xmlDoc.CreateElement("page-default");
            // page-default must come before page-pre, since GetSettingXml reads them as children 0
            // and 1.
            pagedefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pagedefaultElement);

            //创建page-pre节点
            XmlElement pageprecountElement = xmlDoc.CreateElement("page-pre");
            pageprecountElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pageprecountElement);

            //添加page根节点到user-settings根节点
            userSettingsElement.AppendChild(pageElement);

            // The root is the document's only child, so GetSettingXml's ChildNodes[0] finds it.
            xmlDoc.AppendChild(userSettingsElement);

            return xmlDoc;
        }
        #endregion
    }
}
