/*
 * Serves text responses for an announcement grid and picks the work from the handle query value.
 * The setting handle returns the user's saved grid layout as JSON, page returns the matching row
 * count, list returns one page of rows, rename changes a saved column header, and excel returns
 * the export query and keeps it in Session. Page_Load first requires a USERID in Session, then
 * folds optional query-string filters into ViewState["hid_sel"], which each query appends after
 * ISDELETE=0. The layout is stored per user as XML under strType: GetSettingXml parses it by
 * position, GetUserSettingXml writes it back in the same order, and GetSqlDataIndex uses it to
 * order the list columns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Xml;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Message
{
    public class SysAnnounceListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Key passed with the user id to each UserSettingDA lookup to select this grid's stored
        /// layout.
        /// </summary>
        private string strType = "29";
        // 当前页
        private int iCurrentPage;
        // 显示行数
        private int iShowPage;
        // 处理命令
        private string strHandle;
        
        /// <summary>
        /// Set from Session in Page_Load; each layout lookup and update uses it.
        /// </summary>
        public string strUserID;

        // 当前权限
        private string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        UnicodeEncoding unicode = new UnicodeEncoding();
        // 旧的列头
        private string strOldHeader;
        // 新的列头
        private string strNewHeader;

        /// <summary>
        /// 此页主要是完成以下功能：
        /// Setting:得到当前用户的设置
        /// Page:得到当前页总行数
        /// List:返回指定页的内容
        /// Rename:更改列头
        /// Excel：导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断用户是否登陆，未登录则转到错误页
            if ( Session["USERID"] != null )
            {
               this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {             
                // Server.Transfer ends the current request, so a caller without a session gets the
                // error page and none of the handlers run.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // 获取处理命令，当前页，显示行数
            if ( Request.QueryString["handle"] != null )
            {
                // The handle is lower-cased here, so handle=LIST matches the list branch. When the
                // parameter is absent, strHandle stays null and nothing is written.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if ( Request.QueryString["cur_page"] != null )
            {
                // Missing paging values leave both integers at 0, which makes GetLogContent return
                // an empty string. A non-numeric value makes Int32.Parse throw FormatException.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if ( Request.QueryString["show_page"] != null )
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter is rebuilt on every request. Each present parameter appends a clause
            // starting with and, and the Trim before each append only drops the leading space.
            // Example: ddltype=1 and description=abc give and [TYPE]='1' and description like
            // '%abc%'.
            this.ViewState["hid_sel"]="";

            string strddltype = "";
            if (Request.QueryString["ddltype"] != null && Request.QueryString["ddltype"].ToString().Trim() !="")
            {
                strddltype=unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["ddltype"].ToString().Trim())));
                if (!strddltype.Trim().Equals("9"))
                {
                    this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and [TYPE]='" + EscapeSqlValue(strddltype) + "'";
                }
            }

            string strdescription = "";
            if (Request.QueryString["description"] != null && Request.QueryString["description"].ToString().Trim() !="")
            {
                strdescription = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["description"].ToString().Trim())));
                // Description is matched as a substring: the value, with its quotes doubled, is
                // wrapped in % on both sides.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and description like '%" + EscapeSqlValue(strdescription) + "%'";
            }

            string strbegintime = "";
            if (Request.QueryString["begintime"] != null && Request.QueryString["begintime"].ToString().Trim() != "")
            {
                strbegintime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["begintime"].ToString().Trim())));
                // Dates are compared as text. Style 20 gives yyyy-mm-dd hh:mi:ss and char(10)
                // keeps only yyyy-mm-dd, so inputs must use that form to order correctly. Together
                // begintime and begintime2 bound BEGINTIME inclusively from below and above.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and convert(char(10),BEGINTIME,20)>='" + EscapeSqlValue(strbegintime) + "'";
            }
            string strbegintime2 = "";
            if (Request.QueryString["begintime2"] != null && Request.QueryString["begintime2"].ToString().Trim() != "")
            {
                strbegintime2 = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["begintime2"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and convert(char(10),BEGINTIME,20)<='" + EscapeSqlValue(strbegintime2) + "'";
            }

            string strendtime = "";
            if (Request.QueryString["endtime"] != null && Request.QueryString["endtime"].ToString().Trim() != "")
            {
                strendtime = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["endtime"].ToString().Trim())));
                // endtime and endtime2 bound ENDTIME inclusively in the same way.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and convert(char(10),endtime,20)>='" + EscapeSqlValue(strendtime) + "'";
            }
            string strendtime2 = "";
            if (Request.QueryString["endtime2"] != null && Request.QueryString["endtime2"].ToString().Trim() != "")
            {
                strendtime2 = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["endtime2"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and convert(char(10),endtime,20)<='" + EscapeSqlValue(strendtime2) + "'";
            }

            string strisissue = "";
            if (Request.QueryString["isissue"] != null && Request.QueryString["isissue"].ToString().Trim() != "")
            {
                strisissue = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["isissue"].ToString().Trim())));
                // As with ddltype, a value of 9 skips the ISISSUE filter.
                if (!strisissue.Trim().Equals("9"))
                {
                    this.ViewState["hid_sel"] = this.ViewState["hid_sel"].ToString().Trim() + " and ISISSUE='" + EscapeSqlValue(strisissue) + "'";
                }
            }
            String retValue = "";

            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        retValue = "-2";
                    }
                }

                // These are separate ifs on the same lower-cased handle, so at most one writes
                // output, and an unknown handle writes nothing.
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
                    // Both headers must be present, otherwise -1 is written. When both are there,
                    // the response is UpdateColumnHeader's result.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string exportInfo = "";
                    // Uses the same filters, CASE labels and ENDTIME DESC order as the list query,
                    // but without GID or paging.
                    exportInfo = "SELECT ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TYPE=(case TYPE when '1' then '内部公告' when '2' then '外部公告' end),DESCRIPTION,BEGINTIME,ENDTIME,CREATEUSER=(select SHOWNAME from [user] where GID=sys_announce.CREATEUSER),CREATETIME FROM sys_announce where ISDELETE=0 " + this.strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ENDTIME DESC";
                    Session["SysAnnounceListExcelSQL"] = exportInfo;//导出Excel时只执行这里为本会话生成的语句
                    Response.Write(exportInfo);//导出EXCEL用
                }
            }
            else
            {
                retValue = "-1";
            }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">查询值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so a quote in the value is read as part of the SQL
            // literal, e.g. O'Neil becomes O''Neil. A null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Renames the first column whose Description equals the old header, rewrites the whole
        /// layout through GetUserSettingXml, saves it and returns UpdateUserSetting's result. With
        /// no stored setting it returns -3. When no header matches, the unchanged layout is still
        /// saved.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int retValue = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        if (gridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            gridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    userSettingEntity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;

                    retValue = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    retValue = -3;
                }
            }
            else
            {
                retValue = -3;
            }

            return retValue;
        }

        /// <summary>
        /// 获取用户设置当前表格设置，以JSON返回
        /// </summary>
        /// <returns>以JSON返回</returns>
        private String GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder builder = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    // Output shape is
                    // {"show":PagePreCount,"columns":[{name,description,index,width,visible},...]};
                    // -3 is written instead when no setting exists.
                    builder.Append("{");
                    builder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    builder.Append("\"columns\":");
                    int i = 0;
                    StringBuilder columsBuilder = new StringBuilder();
                    // Columns are emitted in Index order: for each i from 0 to Count-1, the first
                    // column with that Index is written. Indexes 2,0,1 come out ordered 0,1,2.
                    // Indexes 0,0,5 over three columns emit only one column, since no column has 1
                    // or 2.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                StringBuilder temp = new StringBuilder();
                                temp.Append("{\"name\":\"" + gridColumnEntity.Name + "\",");
                                temp.Append("\"description\":\"" + gridColumnEntity.Description + "\",");
                                temp.Append("\"index\":" + gridColumnEntity.Index.ToString() + ",");
                                temp.Append("\"width\":" + gridColumnEntity.Width.ToString() + ",");
                                temp.Append("\"visible\":" + gridColumnEntity.VisibleState.ToString());
                                columsBuilder.Append(temp.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string tempString = columsBuilder.ToString().Trim();
                    // Each column object ends with a comma, so the last one is cut before the list
                    // is wrapped in brackets. With no columns the list is [].
                    if (tempString.EndsWith(","))
                    {
                        tempString = tempString.Substring(0, tempString.Length - 1);
                    }
                    tempString = "[" + tempString + "]";
                    builder.Append(tempString);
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
        /// 获取设置Xml获取到数据实体
        /// </summary>
        /// <param name="strXml">设置的Xml</param>
        /// <returns>数据实体</returns>
        private GridEntity GetSettingXml(String strXml)
        {
            // Reads by position, not by element name. Under the root, child 0 is gid, 1 userid, 2
            // create-time, 3 columns, 4 group-by and 5 page (page-default then page-pre); inside
            // each column, children 0 to 3 are name, description, index and width. ChildNodes[0]
            // must be the root element, so a leading declaration or comment would shift every
            // index. Parse and index errors reach the caller.
            XmlDocument xDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xDoc.LoadXml(strXml);
                gridEntity.GID = xDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnList = new List<GridColumnEntity>();
                Int32 columnCount = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (Int32 i = 0; i < columnCount; i++)
                {
                    GridColumnEntity entity = new GridColumnEntity();
                    entity.Name = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    entity.Description = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    entity.Index = Int32.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    entity.Width = Int32.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    columnList.Add(entity);
                }
                gridEntity.Columns = columnList;

                gridEntity.GroupBy = xDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        /// <summary>
        /// 获取当前页总行数
        /// </summary>
        /// <returns></returns>
        private Int32 GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();

            // Counts rows under the same ISDELETE, range and hid_sel filters that the list and
            // export queries use.
            String strSQL = String.Format("SELECT COUNT(*) FROM sys_announce where ISDELETE=0 " + this.strRange + this.ViewState["hid_sel"].ToString().Trim());
            return logDA.GetPageTotal(strSQL);
        }

        /// <summary>
        /// 获取当前页的内容，以JSON返回
        /// </summary>
        /// <returns>当前页的JSON数据</returns>
        private String GetLogContent(Int32 tempShowPage, Int32 tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();
            string strSQL = "";
            string strDate1 = "";
            string strDate2 = "";
            // A non-positive page size or page number gives an empty response.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // Page 1 needs no skipping, so it simply takes TOP page-size rows.
                    strSQL = String.Format("SELECT {0} GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TYPE=(case TYPE when '1' then '内部公告' when '2' then '外部公告' end),DESCRIPTION,BEGINTIME,ENDTIME,CREATEUSER=(select SHOWNAME from [user] where GID=sys_announce.CREATEUSER),CREATETIME FROM sys_announce where ISDELETE=0 " + this.strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ENDTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the GIDs of the first size*(page-1) rows in ENDTIME DESC
                    // order and take the next size rows. With 20 per page, page 3 skips top 40 and
                    // takes top 20, i.e. rows 41 to 60. The filters appear in both the skip list
                    // and the outer selection so both see the same row set.
                    strDate1 = "top " + (tempShowPage * (tempCurPage - 1));
                    strDate2 = "top " + tempShowPage;

                    strSQL = String.Format("SELECT GID,ISISSUE=(case ISISSUE when 'False' then '否' when 'True' then '是' end),TYPE=(case TYPE when '1' then '内部公告' when '2' then '外部公告' end),DESCRIPTION,BEGINTIME,ENDTIME,CREATEUSER=(select SHOWNAME from [user] where GID=A.CREATEUSER),CREATETIME FROM (SELECT {1} * FROM sys_announce WHERE ISDELETE=0 and GID NOT IN (SELECT {0} GID FROM sys_announce where  ISDELETE=0 " + this.strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ENDTIME DESC ) " + this.strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ENDTIME DESC) AS A ", strDate1, strDate2);
                }
            }
            else
            {
                return "";
            }

            // Column 0 of the query must be GID: it becomes each row's id, and GetSqlDataIndex
            // keeps it first.
            DataTable tempTable = this.GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);

            // Rows are written as {rows:[{id:"GID",data:["0",v1,...]}]}, with the literal "0"
            // ahead of the reordered values. An empty page gives {rows:[]}.
            builder.Append("{");
            builder.Append("rows:[");
            for (Int32 i = 0; i < tempTable.Rows.Count; i++)
            {
                builder.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (Int32 j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        builder.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == tempTable.Rows.Count - 1)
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
        /// 获取公告统计数据，以JSON返回
        /// </summary>
        /// <returns>公告统计数据</returns>
        private String GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder userdataBuilder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            String strSQL = String.Format("SELECT COUNT(*) FROM sys_announce where ISDELETE=0 " + this.strRange + this.ViewState["hid_sel"].ToString().Trim());

            DataTable dt = logDA.GetExcuteSql(strSQL).Tables[0];

            builder.Append("{");
            builder.Append("rows:[");
            for (Int32 i = 0; i < dt.Rows.Count; i++)
            {
                builder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                userdataBuilder.Append("userdata:{");
                dataBuilder.Append("data:[");
                for (Int32 j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        userdataBuilder.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        dataBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userdataBuilder.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        dataBuilder.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                userdataBuilder.Append("}");
                dataBuilder.Append("]");
                builder.Append(userdataBuilder.ToString() + ",");
                builder.Append(dataBuilder.ToString());
                if (i == dt.Rows.Count - 1)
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
        /// 获取Xml获取到数据实体
        /// </summary>
        /// <param name="gridEntity">数据实体</param>
        /// <returns>Xml</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes elements in the order GetSettingXml reads them by position, with each column
            // also carrying a visible element after width. No XML declaration is added, so when
            // OuterXml is stored and parsed again the root is ChildNodes[0].
            XmlDocument xDoc = new XmlDocument();
            XmlElement UserSetting = xDoc.CreateElement("user-settings");

            XmlElement gid = xDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            UserSetting.AppendChild(gid);

            XmlElement userId = xDoc.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            UserSetting.AppendChild(userId);

            XmlElement createTime = xDoc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            UserSetting.AppendChild(createTime);

            XmlElement columns = xDoc.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement column = xDoc.CreateElement("column");

                XmlElement columnName = xDoc.CreateElement("name");
                columnName.InnerText = entity.Name;
                column.AppendChild(columnName);

                XmlElement description = xDoc.CreateElement("description");
                description.InnerText = entity.Description;
                column.AppendChild(description);

                XmlElement index = xDoc.CreateElement("index");
                index.InnerText = entity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xDoc.CreateElement("width");
                width.InnerText = entity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xDoc.CreateElement("visible");
                visible.InnerText = entity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            UserSetting.AppendChild(columns);

            XmlElement groupBy = xDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            UserSetting.AppendChild(groupBy);

            XmlElement page = xDoc.CreateElement("page");
            XmlElement defaultShow = xDoc.CreateElement("page-default");
            defaultShow.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultShow);

            XmlElement show = xDoc.CreateElement("page-pre");
            show.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(show);
            UserSetting.AppendChild(page);

            xDoc.AppendChild(UserSetting);
            return xDoc;
        }

        /// <summary>
        /// Returns a copy of the query result whose columns follow the user's saved layout: GID
        /// first, then, for Index 0, 1, 2 and so on, the query column whose name matches that
        /// layout column. Query columns missing from the layout are dropped, and layout names not
        /// found in the query add nothing. Without a stored setting the input table is returned as
        /// is.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbSQL = new StringBuilder();

            DataTable retValue = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);

                    int i = 0;
                    StringBuilder builder = new StringBuilder();
                    // The GID column and one row per source row are created first, so the later
                    // loops only fill cells by row index.
                    retValue.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    int rowIndex;
                    for (rowIndex = 0; rowIndex < tempTable.Rows.Count; rowIndex++)
                    {
                        DataRow dr = retValue.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[rowIndex][tempTable.Columns[0].ColumnName].ToString();

                        retValue.Rows.Add(dr);
                    }

                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                        {
                            if (gridColumnEntity.Index == i)
                            {
                                int j;
                                for (j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    // Example: query columns GID, ISISSUE, TYPE, DESCRIPTION with
                                    // DESCRIPTION at layout index 0 and TYPE at 1 give GID,
                                    // DESCRIPTION, TYPE. If two layout entries name the same
                                    // column, adding it a second time throws
                                    // DuplicateNameException.
                                    if (tempTable.Columns[j].ColumnName.Equals(gridColumnEntity.Name))
                                    {
                                        retValue.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (rowIndex = 0; rowIndex < tempTable.Rows.Count; rowIndex++)
                                        {
                                            // Values are copied as strings into columns of the
                                            // source type. An empty DateTime cell is left
                                            // unassigned, because an empty string cannot be
                                            // converted to DateTime, so it stays null in the
                                            // result.
                                            if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[rowIndex][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                retValue.Rows[rowIndex][tempTable.Columns[j].ColumnName] = tempTable.Rows[rowIndex][tempTable.Columns[j].ColumnName].ToString();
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
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return retValue;
        }
    }    
}
