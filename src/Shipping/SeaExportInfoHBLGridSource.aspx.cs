/*
 * Serves text responses for a client grid that lists the bill records of one shipment whose
 * BILLTYPE matches a fixed value; the handle query value picks the response. setting returns the
 * user's saved column layout, page returns a row count, list returns one page of rows, and rename
 * changes one column caption in the saved layout. Every query is narrowed by strRange, which
 * Page_Load builds from the user's visible range. The layout is stored as XML per user and type:
 * GetSettingXml reads it by element position, GetUserSettingXml writes it back in that same order,
 * and GetSqlDataIndex uses it to reorder data columns before rows are written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoHBLGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Settings type key; every lookup and update of the saved layout uses this user and type
        /// pair.
        /// </summary>
        private string strType = "2";
        /// <summary>
        /// SQL fragment appended to the WHERE clause of every query; empty means no restriction.
        /// </summary>
        private string strRange = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Paging values from the query string; they stay 0 when absent, which GetLogContent treats
        /// as no page and answers with no rows.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;

        private string strHandle;
        /// <summary>
        /// Caption pair for the rename handle, unescaped from the query string.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;

        /// <summary>
        /// Writes its answer straight into the response for each handle, and a request with no
        /// handle writes nothing. The handle checks are separate ifs, but the values are distinct,
        /// so at most one of them fires.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断Session是否存在，如果不存在的话就跳转到友好错误页面上去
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
                // int.Parse throws on a value that is not a whole number, so a malformed cur_page
                // or show_page fails the request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["strBSNO"] != null)
            {
                // Single quotes are doubled because the value is placed inside quoted SQL literals
                // below, so O'B is stored as O''B.
                this.ViewState["strBSNO"] = Request.QueryString["strBSNO"].ToString().Trim().Replace("'", "''");
            }

            // Range codes map to filters: 0 adds none, and 1 to 3 restrict BSNO to the list
            // RangeDA returns for the user's company, department or own records. Code 4 and any
            // unknown code add 1<0, which no row satisfies, so counts are 0 and lists are empty.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))//公司
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))//部门
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))//个人
            {
                strRange = " and BSNO in(" + RangeDA.GetOrderManagementPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }
            string str = "";
            if (strHandle != null)//表示参数正确
            {

                if (strHandle.Equals("list"))//加载日志内容列表
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        str = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting"))//加载列表设置默认选项
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))//当前共几页
                {
                    Response.Write(this.GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))//加载列表数据
                {
                    Response.Write(this.GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))//重命名列标题
                {
                    if (Request.QueryString["old_header"] != null &&
                        Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding u = new UnicodeEncoding();
                        strOldHeader = u.GetString(u.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = u.GetString(u.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader).ToString());
                    }
                    else
                    {
                        // -1 tells the caller that one of the two captions is missing;
                        // UpdateColumnHeader itself returns -3 when the user has no saved layout.
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                str = "-1";
            }
        }

        #region 私有
        /// <summary>
        /// Renames the first column whose caption matches exactly, case included, then writes the
        /// whole layout back and returns what UpdateUserSetting returns. When nothing matches, the
        /// unchanged layout is still saved; with no saved layout it returns -3 without writing.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iExcu = 0;

            UserSettingDA Da = new UserSettingDA();
            UserSettingEntity Entity = Da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (Entity != null)
            {
                if (Entity.GID != null)
                {
                    gridEntity = GetSettingXml(Entity.Xml);
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    Entity.Xml = this.GetUserSettingXml(gridEntity).OuterXml;
                    iExcu = Da.UpdateUserSetting(Entity);
                }
                else
                {
                    iExcu = -3;//没有设置
                }
            }
            else
            {
                iExcu = -3;//没有设置
            }
            return iExcu;
        }

        /// <summary>
        /// Builds {"show":rows per page,"columns":[...]} from the saved layout, or the text -3 when
        /// the user has none.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA Da = new UserSettingDA();
            UserSettingEntity Entity = Da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strHtml = new StringBuilder();
            if (Entity != null)
            {
                if (Entity.GID != null)
                {
                    gridEntity = GetSettingXml(Entity.Xml);
                    strHtml.Append("{");
                    strHtml.Append("\"show\":" + gridEntity.PagePreCount + ",");//每页弹出行数
                    strHtml.Append(@"""columns"":");
                    int i = 0;
                    StringBuilder strBuildHtml = new StringBuilder();
                    // Columns are written in Index order: for each i from 0 to Count-1 the first
                    // column with that Index is taken. Indexes outside that range or repeated are
                    // left out, so three columns with indexes 0, 2 and 3 yield only the ones with
                    // 0 and 2.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)//列数
                        {
                            if (columnEntity.Index == i)
                            {
                                StringBuilder str = new StringBuilder();
                                str.Append("{\"name\":\"" + columnEntity.Name + "\",");
                                str.Append("\"description\":\"" + columnEntity.Description + "\",");
                                str.Append("\"index\":" + columnEntity.Index.ToString() + ",");
                                str.Append("\"width\":" + columnEntity.Width.ToString() + ",");
                                str.Append("\"visible\":" + columnEntity.VisibleState.ToString());
                                strBuildHtml.Append(str.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strHtmlP = strBuildHtml.ToString().Trim();
                    // Each entry ends in a comma, so the last comma is dropped before the brackets
                    // are added; with no entries the result is [].
                    if (strHtmlP.EndsWith(","))
                    {
                        strHtmlP = strHtmlP.Substring(0, strHtmlP.Length - 1);
                    }
                    strHtmlP = "[" + strHtmlP + "]";//合并的字符串
                    strHtml.Append(strHtmlP);
                    strHtml.Append("}");
                }
                else
                {
                    strHtml.Append("-3");
                }
            }
            else
            {
                strHtml.Append("-3");
            }
            return strHtml.ToString();
        }

        /// <summary>
        /// Reads the layout by position, not by element name. The root's children are gid, userid,
        /// create-time, columns, group-by, and page holding page-default and page-pre; each column
        /// holds name, description, index, width and an optional visible. ChildNodes[0] is the root
        /// element because the stored text carries no XML declaration. Any parse or number error
        /// passes to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // CreateTime was written with DateTime.ToString in GetUserSettingXml and is parsed
                // back here, both under the current culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> colList = new List<GridColumnEntity>();
                int colNum = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < colNum; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column with only four children keeps VisibleState at the value
                    // GridColumnEntity starts with.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    colList.Add(gridColumnEntity);
                }
                gridEntity.Columns = colList;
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
        /// Counts this shipment's matching bill rows under strRange and returns what GetPageTotal
        /// gives for that query; strSql stays empty when strBSNO is missing.
        /// </summary>
        private int GetPageInfo()   //加载列表取共几页
        {
            LogDA Da = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            string strSql = "";
            if (this.ViewState["strBSNO"] != null)
            {
                if (this.ViewState["strBSNO"].ToString().Trim() != "")
                {
                    strSql = string.Format("SELECT COUNT(*) FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim() + "' and BILLTYPE='分票' " + strRange + "");
                }
            }
            int iPageTotal = Da.GetPageTotal(strSql);
            return iPageTotal;
        }

        /// <summary>
        /// Returns one page of rows as a JavaScript object literal {rows:[{id:...,data:[...]}]}.
        /// Page 1 uses TOP n, and later pages skip earlier rows with NOT IN. For 20 rows per page
        /// on page 3, t1 is top 40 and t2 is top 20, so the 40 leading AS_ID values are excluded
        /// and the next 20 are taken. A page or page size of 0 or less selects nothing.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)   //加载列表数据
        {
            LogDA Da = new LogDA();
            StringBuilder strBuild = new StringBuilder();
            string strTemplate = "";
            string t1 = "";
            string t2 = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    if (this.ViewState["strBSNO"] != null)
                    {
                        if (this.ViewState["strBSNO"].ToString().Trim() != "")
                        {
                            strTemplate = string.Format(@"SELECT {0} AS_ID,BILLTYPE,MBLNO,HBLNO FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " and BILLTYPE='分票' ORDER BY BILLTYPE DESC", "top " + tempShowPage);
                        }
                    }

                }
                else
                {
                    t1 = "top " + (tempShowPage * (tempCurPage - 1));
                    t2 = "top " + tempShowPage;
                    if (this.ViewState["strBSNO"] != null)
                    {
                        if (this.ViewState["strBSNO"].ToString().Trim() != "")
                        {
                            strTemplate =
                           string.Format(@"SELECT {1} AS_ID,BILLTYPE,MBLNO,HBLNO FROM (SELECT * FROM op_seae_billmanage WHERE AS_ID NOT IN (SELECT {0} AS_ID FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " and BILLTYPE='分票' ORDER BY BILLTYPE DESC ) and BILLTYPE='分票') AS A  where BSNO='" + this.ViewState["strBSNO"].ToString().Trim() + "' " + strRange + " and BILLTYPE='分票' ORDER BY BILLTYPE DESC",
                                   t1, t2);
                        }
                    }
                }
            }
            else
            {
                strTemplate = "SELECT AS_ID,BILLTYPE,MBLNO,HBLNO FROM op_seae_billmanage where 1<0";
            }
            // Columns are reordered and filtered by the saved layout before output, so data cells
            // follow the user's column order.
            DataTable dt = GetSqlDataIndex(Da.GetExcuteSql(strTemplate).Tables[0]);//产生列表数据
            strBuild.Append("{");
            strBuild.Append(@"rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)//行数
            {
                // Column 0 of the reordered table is AS_ID and becomes the row id; each data array
                // starts with a constant 0 cell ahead of the layout columns.
                strBuild.Append(@"{id:""" + dt.Rows[i][0] + @""",");
                strBuild.Append(@"data:[");
                strBuild.Append(@"""" + 0 + @""",");
                for (int j = 1; j < dt.Columns.Count; j++)//列数
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strBuild.Append(@"""" + dt.Rows[i][j] + @"""");
                    }
                    else
                    {
                        strBuild.Append(@"""" + dt.Rows[i][j] + @""",");
                    }
                }
                // The last row gets no trailing comma; an empty table gives {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    strBuild.Append("]}");
                }
                else
                {
                    strBuild.Append("]},");
                }
            }
            strBuild.Append("]");
            strBuild.Append("}");
            return strBuild.ToString();
        }

        /// <summary>
        /// Builds rows that carry both a userdata object keyed by column name and a data array.
        /// Given the COUNT query, the table has one column, so the inner loop never runs and the
        /// output is {rows:[{id:"n",userdata:{},data:[]}]}, with n the count.
        /// </summary>
        private string GetSeaExportInfoBusinessGridSource()
        {
            LogDA Da = new LogDA();
            StringBuilder strHtml = new StringBuilder();
            StringBuilder dataHtml = new StringBuilder();
            StringBuilder htmlHtml = new StringBuilder();
            string strTemplate = "";
            if (this.ViewState["strBSNO"] != null)
            {
                if (this.ViewState["strBSNO"].ToString().Trim() != "")
                {
                    strTemplate = string
                        .Format(@"SELECT COUNT(*) FROM op_seae_billmanage where BSNO='" + this.ViewState["strBSNO"].ToString().Trim() + "' and BILLTYPE='分票' " + strRange);
                }
            }
            DataTable dt = Da.GetExcuteSql(strTemplate).Tables[0];
            strHtml.Append("{");
            strHtml.Append(@"rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)//行数
            {
                strHtml.Append(@"{id:""" + dt.Rows[i][0] + @""",");
                dataHtml.Append(@"userdata:{");
                htmlHtml.Append(@"data:[");
                for (int j = 1; j < dt.Columns.Count; j++)//列数
                {

                    if (j == dt.Columns.Count - 1)
                    {
                        dataHtml.Append(@"""" + dt.Columns[j].ColumnName + @""":""" + dt.Rows[i][j] + @"""");
                        htmlHtml.Append(@"""" + dt.Rows[i][j] + @"""");
                    }
                    else
                    {
                        dataHtml.Append(@"""" + dt.Columns[j].ColumnName + @""":""" + dt.Rows[i][j] + @""",");
                        htmlHtml.Append(@"""" + dt.Rows[i][j] + @""",");
                    }

                }
                dataHtml.Append("}");
                htmlHtml.Append("]");
                strHtml.Append(dataHtml.ToString() + ",");
                strHtml.Append(htmlHtml);
                if (i == dt.Rows.Count - 1)
                {
                    strHtml.Append("}");
                }
                else
                {
                    strHtml.Append("},");
                }

            }
            strHtml.Append("]");
            strHtml.Append("}");
            return strHtml.ToString();
        }

        /// <summary>
        /// Returns a table with AS_ID first, then the source columns named in the layout in Index
        /// order; columns the layout does not name are dropped, and VisibleState plays no part. For
        /// example, source columns AS_ID, BILLTYPE, MBLNO, HBLNO with HBLNO at index 0 and MBLNO at
        /// 1 give AS_ID, HBLNO, MBLNO. Without a saved layout the source table is returned as is.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA Da = new UserSettingDA();
            UserSettingEntity Entity = Da.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strHtml = new StringBuilder();
            DataTable OverTable = new DataTable();
            if (Entity != null)
            {
                if (Entity.GID != null)
                {
                    gridEntity = GetSettingXml(Entity.Xml);
                    int i = 0;
                    StringBuilder strBuildHtml = new StringBuilder();
                    // Rows are created once here with the id, so later columns can fill Rows[j] by
                    // position in the same row order as the source.
                    OverTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)//行数
                    {
                        DataRow dr = OverTable.NewRow();
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        OverTable.Rows.Add(dr);
                    }
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)//列数
                        {
                            if (columnEntity.Index == i)
                            {
                                // k starts at 1 so the id column is never added twice; two layout
                                // entries with the same name would make Columns.Add throw a
                                // DuplicateNameException.
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(columnEntity.Name))
                                    {
                                        OverTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)//行数
                                        {
                                            OverTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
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
            return OverTable;
        }

        /// <summary>
        /// Writes the layout in exactly the element order GetSettingXml reads by position, always
        /// including visible, with user-settings as the only top-level node and no declaration;
        /// reordering elements here would break reading.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement user_List = xmlDoc.CreateElement("user-settings");
            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            user_List.AppendChild(gid);

            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            user_List.AppendChild(userid);

            XmlElement create_time = xmlDoc.CreateElement("create-time");
            create_time.InnerText = gridEntity.CreateTime.ToString();
            user_List.AppendChild(create_time);

            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement column = xmlDoc.CreateElement("column");
                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);

                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            user_List.AppendChild(columns);

            XmlElement group_by = xmlDoc.CreateElement("group-by");
            group_by.InnerText = gridEntity.GroupBy;
            user_List.AppendChild(group_by);

            XmlElement page = xmlDoc.CreateElement("page");
            XmlElement page_default = xmlDoc.CreateElement("page-default");
            page_default.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(page_default);

            XmlElement page_pre = xmlDoc.CreateElement("page-pre");
            page_pre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(page_pre);
            user_List.AppendChild(page);

            xmlDoc.AppendChild(user_List);

            return xmlDoc;
        }

        #endregion
    }
}
