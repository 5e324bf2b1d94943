/*
 * Serves a logged-in user's customer summary grid as text responses, with the action picked by the
 * "handle" query value. The actions return the user's saved grid settings as JSON, the number of
 * customer groups, one page of summed rows, the result of renaming a column header in the saved
 * settings, or the SQL text for an export. A filter from "sel" is unescaped, checked by
 * SqlCondition.CheckedAnd and kept in ViewState "hid_sel", where every query reads it. Grid
 * settings are stored as XML per user and type: GetSettingXml reads them by position,
 * GetUserSettingXml writes the same layout back, and GetSqlDataIndex orders query columns by the
 * saved indexes before GetLogContent serializes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.PRITEVIK
{
    public partial class VwPritevikSumListGridSource : System.Web.UI.Page 
    {
        /// <summary>
        /// Session user ID; every settings lookup and update is keyed on it together with strType.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Selects which of the user's saved settings records this grid uses; reading and renaming
        /// both pass the same value.
        /// </summary>
        private string strType = "51";
        /// <summary>
        /// 1-based page number from cur_page; stays 0 when the query string omits it.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; stays 0 when omitted, which makes GetLogContent take its
        /// empty-result branch.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Action name, lowercased so the comparisons below ignore the caller's casing.
        /// </summary>
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        public string strgids = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page, and the return
            // stops any further processing.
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
                // int.Parse throws FormatException on a non-numeric or empty cur_page; there is no
                // fallback value.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The default condition " and 1<0 " is always false, so without a "sel" value every
            // query matches no rows and the count is 0.
            this.ViewState["hid_sel"] = " and 1<0 ";

            if ((Request.QueryString["sel"] != null) && (Request.QueryString["sel"].ToString().Trim() != ""))
            {
                System.Text.UnicodeEncoding ue = new UnicodeEncoding();
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                this.ViewState["hid_sel"] = SqlCondition.CheckedAnd(ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sel"].ToString().Trim()))));
            }

            String result = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if ((iCurrentPage <= 0) && (iShowPage < 0))
                    {
                        result = "-2";
                    }
                }
                // The handle checks are separate ifs rather than else-ifs, but strHandle holds one
                // value, so at most one branch writes output.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // The record count is an int and is written as its decimal text.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments are passed as (rows per page, current page), matching
                    // GetLogContent's parameter order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both old_header and new_header must be present; otherwise the response is
                    // "-1".
                    if ((Request.QueryString["old_header"] != null) && (Request.QueryString["new_header"] != null))
                    {
                        System.Text.UnicodeEncoding ue = new UnicodeEncoding();
                        strOldHeader = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = ue.GetString(ue.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes UpdateColumnHeader's int: -3 when the user has no saved settings,
                        // otherwise what UpdateUserSetting returns.
                        Response.Write(this.UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string sql = "";
                    // Same aggregation as the list query but without paging or the nid column; the
                    // SQL text itself is written to the response, not the data it selects.
                    sql = "SELECT CUSTOMERNAME,ROUND(sum(ccf),0) as ccf,ROUND(sum(zxf1),0) as zxf1,ROUND((sum(ccf)+sum(zxf1)),0) as zsr,ROUND(sum(zxf2),0) as zxf2,ROUND((sum(ccf)+sum(zxf1)-sum(zxf2)),0) as zzc FROM VW_WMS_SUM_ZX_2 WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " group by CUSTOMERNAME ORDER BY CUSTOMERNAME";

                    Response.Write(sql);
                }
            }
            else
            {
                result = "-1";
            }
        }

        /// <summary>
        /// 更新表头信息
        /// </summary>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Stays -3 when no settings record or GID exists; otherwise it takes
            // UpdateUserSetting's result.
            int returnValue = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity girEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    girEntity = this.GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description equals the old header is renamed; if
                    // none matches, the settings are still re-serialized and saved unchanged.
                    foreach (GridColumnEntity entity in girEntity.Columns)
                    {
                        if (entity.Description.Equals(tempOldHeader))
                        {
                            entity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The XML is rebuilt with GetUserSettingXml so the stored layout stays in the
                    // order GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(girEntity).OuterXml;
                    returnValue = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    returnValue = -3;
                }
            }
            else
            {
                returnValue = -3;
            }

            return returnValue;
        }

        /// <summary>
        /// 获取系统设置
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity girEntity = null;
            StringBuilder strJson = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    girEntity = this.GetSettingXml(userSettingEntity.Xml);
                    // Produces {"show":pagePreCount,"columns":[...]}, with columns listed in
                    // ascending Index order.
                    strJson.Append("{");
                    strJson.Append("\"show\":" + girEntity.PagePreCount + ",");
                    strJson.Append("\"columns\":");
                    int i = 0;
                    //列顺序
                    StringBuilder strColumns = new StringBuilder();
                    // Walks positions 0..Count-1 and emits the first column whose Index equals
                    // each position; e.g. Indexes 2,0,1 come out ordered 0,1,2. Columns whose
                    // Index is outside that range are left out, and with duplicate indexes only
                    // the first is emitted.
                    for (; i < girEntity.Columns.Count; i++)
                    {
                        foreach (GridColumnEntity entity in girEntity.Columns)
                        {
                            if (entity.Index == i)
                            {
                                StringBuilder strMuColumn = new StringBuilder();
                                strMuColumn.Append("{\"name\":\"" + entity.Name + "\",");
                                // The description goes through JavaScriptStringEncode so quotes or
                                // backslashes in a renamed header keep the JSON string valid.
                                strMuColumn.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(entity.Description) + "\",");
                                strMuColumn.Append("\"index\":" + entity.Index.ToString() + ",");
                                strMuColumn.Append("\"width\":" + entity.Width.ToString() + ",");
                                strMuColumn.Append("\"visible\":" + entity.VisibleState.ToString());
                                strColumns.Append(strMuColumn.ToString() + "},");
                                break;
                            }
                        }
                    }

                    string strColumn = strColumns.ToString().Trim();
                    // Drops the comma left after the last column; with no columns the result is
                    // "[]".
                    if (strColumn.EndsWith(","))
                    {
                        strColumn = strColumn.Substring(0, strColumn.Length - 1);
                    }
                    strColumn = "[" + strColumn + "]";
                    strJson.Append(strColumn);
                    strJson.Append("}");
                }
                else
                {
                    // "-3" replaces the JSON when no settings exist, so callers must check for it
                    // before parsing.
                    strJson.Append("-3");
                }
            }
            else
            {
                strJson.Append("-3");
            }
            return strJson.ToString();
        }


        /// <summary>
        /// Reads the settings XML by child position, not element name. Under the root are GID,
        /// userid, create-time, columns, group-by and page (page-default, page-pre). Each column
        /// holds name, description, index, width and an optional fifth visible node; when that node
        /// is absent, VisibleState keeps GridColumnEntity's default.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // A null XmlResolver stops LoadXml from resolving external DTDs or entities.
            xmlDocument.XmlResolver = null;
            GridEntity girEntity = new GridEntity();
            // Any parse failure or missing node propagates to the caller as an exception; no
            // default settings object is returned.
            try
            {
                xmlDocument.LoadXml(strXml);
                girEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                girEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, matching GetUserSettingXml, which
                // writes CreateTime.ToString() in the current culture.
                girEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int i = 0;
                int count = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (; i < count; i++)
                {
                    GridColumnEntity aEntity = new GridColumnEntity();
                    aEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    aEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    aEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    aEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    if (xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        aEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    list.Add(aEntity);
                }
                girEntity.Columns = list;
                girEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                girEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                girEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exction)
            {
                throw exction;
            }
            return girEntity;
        }

        /// <summary>
        /// 获取汇总记录总数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder strJson = new StringBuilder();

            // Counts customer groups through a grouped subquery, so the total equals the number of
            // rows GetLogContent pages over under the same filter.
            string strSqlCount = string.Format("SELECT COUNT(*) as nums from (select CUSTOMERNAME FROM VW_WMS_SUM_ZX_2 WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " group by CUSTOMERNAME) as a"
                                                        );
            int recordCount = logDA.GetPageTotal(strSqlCount);

            return recordCount;
        }

        /// <summary>
        /// 获取分页汇总数据
        /// </summary>
        /// <param name="tempShowPage">每页显示数量</param>
        /// <param name="tempCurPage">当前页</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder strJson = new StringBuilder();

            string strSql = "";
            string strTop = "";
            string strNotIn = "";
            //生成json
            if ((tempShowPage > 0) && (tempCurPage > 0))
            {
                if (tempCurPage == 1)
                {
                    // Page 1 just takes TOP n customers by name.
                    strSql = string.Format("SELECT {0} CUSTOMERNAME as nid,CUSTOMERNAME,ROUND(sum(ccf),0) as ccf,ROUND(sum(zxf1),0) as zxf1,ROUND((sum(ccf)+sum(zxf1)),0) as zsr,ROUND(sum(zxf2),0) as zxf2,ROUND((sum(ccf)+sum(zxf1)-sum(zxf2)),0) as zzc FROM VW_WMS_SUM_ZX_2 WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " group by CUSTOMERNAME ORDER BY CUSTOMERNAME ", "top " + tempShowPage + "" );
                }
                else
                {
                    // Later pages skip the first n*(p-1) customers; e.g. 20 per page, page 3
                    // excludes TOP 40 and takes the next TOP 20, which are customers 41–60 in name
                    // order.
                    strNotIn = "top " + tempShowPage * (tempCurPage - 1);
                    strTop = "top " + tempShowPage;

                    // The filter is applied both inside the NOT IN subquery and to the remaining
                    // rows, so the skip counts the same filtered set. The inner query yields one
                    // unrounded row per customer, which the outer query regroups and rounds.
                    strSql = string.Format("SELECT CUSTOMERNAME as nid,CUSTOMERNAME,ROUND(sum(ccf),0) as ccf,ROUND(sum(zxf1),0) as zxf1,ROUND((sum(ccf)+sum(zxf1)),0) as zsr,ROUND(sum(zxf2),0) as zxf2,ROUND((sum(ccf)+sum(zxf1)-sum(zxf2)),0) as zzc FROM (SELECT {1} CUSTOMERNAME as nid,CUSTOMERNAME,sum(ccf) as ccf,sum(zxf1) as zxf1,sum(ccf)+sum(zxf1) as zsr,sum(zxf2) as zxf2,sum(ccf)+sum(zxf1)-sum(zxf2) as zzc FROM VW_WMS_SUM_ZX_2 WHERE CUSTOMERNAME NOT IN (SELECT {0} CUSTOMERNAME FROM VW_WMS_SUM_ZX_2 where 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + " group by CUSTOMERNAME ORDER BY CUSTOMERNAME) " + this.ViewState["hid_sel"].ToString().Trim() + " group by CUSTOMERNAME ORDER BY CUSTOMERNAME) AS A group by CUSTOMERNAME ORDER BY CUSTOMERNAME", strNotIn, strTop);
                }
            }
            else
            {
                strSql = " SELECT nid,CUSTOMERNAME,ENTERDATE,ccf,zxf1,ccf+zxf1 as zsr,zxf2,ccf+zxf1-zxf2 as zzc FROM VW_WMS_SUM_ZX_2 WHERE 1<0 ";
            }

            // The first column (nid, the customer name) becomes each row's id below;
            // GetSqlDataIndex keeps it in position 0.
            DataTable objTable1 = logDA.GetExcuteSql(strSql).Tables[0];
            DataTable objTable = GetSqlDataIndex(objTable1);

            // The keys rows, id and data are unquoted, so the output is a JavaScript object
            // literal rather than strict JSON.
            strJson.Append("{");
            strJson.Append("rows:[");
            for (int i = 0; i < objTable.Rows.Count; i++)
            {
                // Column 0 becomes the id and columns 1 onward fill data; e.g. nid "A",
                // CUSTOMERNAME "A", ccf 10 gives {id:"A",data:["A","10"]}.
                strJson.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(objTable.Rows[i][0].ToString()) + "\",");
                strJson.Append("data:[");
                for (int j = 1; j < objTable.Columns.Count; j++)
                {
                    if (j == objTable.Columns.Count - 1)
                    {
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(objTable.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strJson.Append("\"" + HttpUtility.JavaScriptStringEncode(objTable.Rows[i][j].ToString()) + "\",");
                    }
                }

                // Rows are separated by commas, with none after the last row.
                if (i == (objTable.Rows.Count - 1))
                {
                    strJson.Append("]}");
                }
                else
                {
                    strJson.Append("]},");
                }
            }
            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }

        /// <summary>
        /// Rebuilds the table with column 0 first, then one query column for each settings position
        /// 0..Count-1, matched by name. Query columns that the settings do not name are dropped,
        /// and settings columns with no matching query column are skipped. E.g. settings index 0
        /// ccf and index 1 CUSTOMERNAME give nid, ccf, CUSTOMERNAME. Without settings the input
        /// table is returned unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strCondition = new StringBuilder();

            DataTable tempTempTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = this.GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder sbColumn = new StringBuilder();
                    int j;
                    // Rows are created first with only column 0, so each later column fills the
                    // existing rows by row position j.
                    tempTempTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow dataRow = tempTempTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tempTempTable.Rows.Add(dataRow);
                    }

                    for (; i < gridEntity.Columns.Count; i++)
                    {
                        foreach (GridColumnEntity aEntity in gridEntity.Columns)
                        {
                            if (aEntity.Index == i)
                            {
                                // Starting at k = 1 keeps column 0 from being added twice even if
                                // the settings name it.
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(aEntity.Name))
                                    {
                                        tempTempTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            tempTempTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                // Stops after the first settings column holding index i, so
                                // duplicate indexes add only one column.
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

            return tempTempTable;
        }

        /// <summary>
        /// 获取用户配置Xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the root user-settings and its children in exactly the order GetSettingXml
            // reads. No XML declaration is written, so the root stays ChildNodes[0].
            XmlDocument document = new XmlDocument();
            XmlElement settingNode = document.CreateElement("user-settings");

            XmlElement gidNode = document.CreateElement("GID");
            gidNode.InnerText = gridEntity.GID;
            settingNode.AppendChild(gidNode);

            XmlElement userIDNode = document.CreateElement("userid");
            userIDNode.InnerText = gridEntity.UserID;
            settingNode.AppendChild(userIDNode);

            XmlElement createtimeNode = document.CreateElement("create-time");
            createtimeNode.InnerText = gridEntity.CreateTime.ToString();
            settingNode.AppendChild(createtimeNode);

            XmlElement columnsNode = document.CreateElement("columns");
            foreach (GridColumnEntity entity in gridEntity.Columns)
            {
                XmlElement colNode = document.CreateElement("column");

                XmlElement nameNode = document.CreateElement("name");
                nameNode.InnerText = entity.Name;
                colNode.AppendChild(nameNode);

                XmlElement desNode = document.CreateElement("description");
                desNode.InnerText = entity.Description;
                colNode.AppendChild(desNode);

                XmlElement indexNode = document.CreateElement("index");
                indexNode.InnerText = entity.Index.ToString();
                colNode.AppendChild(indexNode);

                XmlElement widthNode = document.CreateElement("width");
                widthNode.InnerText = entity.Width.ToString();
                colNode.AppendChild(widthNode);

                // The visible node is always written, so re-saved settings always have five
                // children per column.
                XmlElement visibleNode = document.CreateElement("visible");
                visibleNode.InnerText = entity.VisibleState.ToString();
                colNode.AppendChild(visibleNode);

                columnsNode.AppendChild(colNode);
            }
            settingNode.AppendChild(columnsNode);

            XmlElement groupByNode = document.CreateElement("group-by");
            groupByNode.InnerText = gridEntity.GroupBy;
            settingNode.AppendChild(groupByNode);

            // page-default and page-pre sit under one page node, read back as ChildNodes[5]
            // children 0 and 1.
            XmlElement pageNode = document.CreateElement("page");
            XmlElement pageDefaultNode = document.CreateElement("page-default");
            pageDefaultNode.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageNode.AppendChild(pageDefaultNode);

            XmlElement pagePreNode = document.CreateElement("page-pre");
            pagePreNode.InnerText = gridEntity.PagePreCount.ToString();
            pageNode.AppendChild(pagePreNode);

            settingNode.AppendChild(pageNode);

            document.AppendChild(settingNode);

            return document;
        }
    }
}
