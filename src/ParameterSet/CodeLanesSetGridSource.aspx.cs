/*
 * Answers grid requests for the code_lanes table as plain text written to the response, chosen by
 * the handle query value: setting returns the user's column layout as JSON, page returns the
 * filtered row count, list returns one page of rows and rename changes a column header. Optional
 * LANE and LANEEN query values become a SQL filter held in ViewState["hid_sel"] before any handler
 * runs. The count and row queries append that filter. The layout is stored per user under type
 * "22" as XML, read by position in GetSettingXml and written in the same order by
 * GetUserSettingXml, and GetSqlDataIndex uses it to pick and order the returned columns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Data;

using JsonHelper;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public class CodeLanesSetGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        /// <summary>
        /// Page number and rows per page from cur_page and show_page; both stay 0 when absent,
        /// which makes GetLogContent return every filtered row.
        /// </summary>
        int iCurrentPage;
        int iShowPage;
        /// <summary>
        /// Type key of this page's stored grid layout, always read together with the user ID.
        /// </summary>
        private string strType = "22";//日志类型
        string strHandle;
        /// <summary>
        /// Used only to round-trip unescaped query text through UTF-16 bytes.
        /// </summary>
        UnicodeEncoding unicode = new UnicodeEncoding();
        string strOldHeader;
        string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
         // Without a session user the request goes to the error page and no handler runs, so
         // strUserID is set for every lookup below.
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
                // handle is lower-cased here, so setting, page, list and rename match in any
                // letter case.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // Int32.Parse throws on non-numeric paging values, ending the request with an
                // exception.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter starts empty on every request and each given search term appends an "and
            // ... like" clause, so both terms together narrow the rows further.
            ViewState["hid_sel"] = "";

            //查询
            if (Request.QueryString["LANE"] != null)
            {
                if (Request.QueryString["LANE"].ToString().Trim() != "")
                {
                    string strMode = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["LANE"].ToString().Trim())));
                    strMode = strMode.Replace("'", "''");

                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and LANE like '%" + strMode + "%'";
                }
            }
            if (Request.QueryString["LANEEN"] != null)
            {
                if (Request.QueryString["LANEEN"].ToString().Trim() != "")
                {
                    string strGoodName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["LANEEN"].ToString().Trim())));
                    strGoodName = strGoodName.Replace("'", "''");

                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString().Trim() + " and [LANEEN] like '%" + strGoodName + "%'";
                }
            }

            string strFlag = "";
            // Each handle value is tested separately and only one can equal strHandle, so a
            // request writes a single reply; an unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strFlag = "-2";
                    }
                }

                //获取设置
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                //获取分页信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                //显示内容
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //修改列头
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required and a request without them gets -1, while
                    // UpdateColumnHeader replies -3 when the user has no stored layout.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                strFlag = "-1";
            }
        }

        /// <summary>
        /// 修改列头
        /// </summary>
        /// <param name="tempOldHeader">旧列头</param>
        /// <param name="tempNewHeader">新列头</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Renames the first stored column whose header equals the old text exactly and writes
            // the whole layout back; if none matches, the layout is saved unchanged. Returns
            // UpdateUserSetting's result, or -3 when no setting exists or it has no GID.
            int iReturn = 0;
            UserSettingDA logDA = new UserSettingDA();
            UserSettingEntity userSetting = logDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    foreach (GridColumnEntity gridColEntity in gridEntity.Columns)
                    {
                        if (gridColEntity.Description.Equals(tempOldHeader))
                        {
                            gridColEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iReturn = logDA.UpdateUserSetting(userSetting);
                }
                else
                {
                    iReturn = -3;
                }
            }
            else
            {
                iReturn = -3;
            }
            return iReturn;
        }

        /// <summary>
        /// 获得个性化设置
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA logDA = new UserSettingDA();
            // Produces {"show":N,"columns":[...]} with show taken from the stored page size, or
            // the bare text -3 when the user has no layout.
            UserSettingEntity userSetting = logDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbColumn = new StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);

                    sbColumn.Append("{");
                    sbColumn.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbColumn.Append("\"columns\":");
                    int num = 0;
                    StringBuilder sb = new StringBuilder();
                    // Walks index values 0 to Count-1 and emits the first column holding each one,
                    // so stored indexes 2,0,1 come out in the order 0,1,2; a column whose index is
                    // outside that range or repeats an earlier one is left out.
                    while (gridEntity.Columns.Count > num)
                    {
                        foreach (GridColumnEntity gridColEntity in gridEntity.Columns)
                        {
                            if (gridColEntity.Index == num)
                            {
                                StringBuilder item = new StringBuilder();
                                // Name and header text go through JavaScriptStringEncode so quotes
                                // and backslashes in them do not end the JSON string.
                                item.Append("{" + "\"name\":\"" + HttpUtility.JavaScriptStringEncode(gridColEntity.Name) + "\",");
                                item.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(gridColEntity.Description) + "\",");
                                item.Append("\"index\":" + gridColEntity.Index.ToString() + ",");
                                item.Append("\"width\":" + gridColEntity.Width.ToString() + ",");
                                item.Append("\"visible\":" + gridColEntity.VisibleState.ToString());
                                sb.Append(item.ToString() + "},");
                                break;
                            }
                        }
                        num++;
                    }
                    string strtemp = sb.ToString().Trim();
                    // Every object was written with a trailing comma; the last one is cut before
                    // wrapping in brackets, and a layout with no columns gives [].
                    if (strtemp.EndsWith(","))
                    {
                        strtemp = strtemp.Substring(0, strtemp.Length - 1);
                    }
                    strtemp = "[" + strtemp + "]";
                    sbColumn.Append(strtemp);
                    sbColumn.Append("}");
                }
                else
                {
                    sbColumn.Append("-3");
                }
            }
            else
            {
                sbColumn.Append("-3");
            }
            return sbColumn.ToString();
        }

        /// <summary>
        /// 获得设置记录
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Rebuilds the layout from the stored XML by position only, with root children 0 to 5
            // being gid, userid, create-time, columns, group-by and page as GetUserSettingXml
            // writes them. Missing children or non-numeric index, width, visible or page values
            // throw, and the exception reaches the caller.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                //Grid信息
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //列信息
                int iCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                IList<GridColumnEntity> gridColumnList = new List<GridColumnEntity>();
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnList;

                //GroupBy
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //分页
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        /// <summary>
        /// 获得分页信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbJson = new StringBuilder();
            // 1=1 lets the filter, which always begins with "and", be appended directly; the reply
            // is the number of code_lanes rows matching the current LANE/LANEEN terms.
            string strsql = string.Format("SELECT COUNT(*) FROM code_lanes WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            int iReturn = logDA.GetPageTotal(strsql);
            return iReturn;
        }

        /// <summary>
        /// 显示航线内容
        /// </summary>
        /// <param name="tempShowPage">一次显示多少行</param>
        /// <param name="tempCurPage">显示第几页</param>
        /// <returns>返回Json</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder sbJson = new StringBuilder();
            string strsql = "";
            string strTopTotal = "";
            string strTopGo = "";

            // Paging applies only when both values are positive; page 1 simply takes the top
            // rows-per-page in LANEID order.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strsql = string.Format(@"SELECT {0}  GID,LANEID,LANE,LANEEN,EDICODE FROM code_lanes WHERE 1 > 0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEID ", "top " + tempShowPage);
                }
                else
                {
                    strTopGo = "top " + ((tempShowPage) * (tempCurPage - 1));
                    strTopTotal = "top " + tempShowPage;
                    // Later pages exclude the GIDs of the first show*(page-1) filtered rows in
                    // LANEID order and take the next show rows: with 15 rows a page and page 3,
                    // the first 30 GIDs are excluded and the top 15 of the rest are returned. The
                    // filter appears in both the inner and outer query so both select from the
                    // same rows.
                    strsql = string.Format(@"SELECT GID,LANEID,LANE,LANEEN,EDICODE FROM (SELECT {1} * FROM code_lanes WHERE GID NOT IN (SELECT {0} GID FROM code_lanes where 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEID) " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEID) AS A ORDER BY LANEID", strTopGo, strTopTotal);
                }
            }
            else
            {
                // Zero or negative paging values return every filtered row in LANEID order.
                strsql = " SELECT GID,LANEID,LANE,LANEEN,EDICODE FROM code_lanes WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY LANEID";
            }

            // Only the first result table is used; GetSqlDataIndex then reduces and reorders its
            // columns by the user's layout, keeping GID in front.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strsql).Tables[0]);

            // Builds {rows:[{id:"GID",data:["v1",...]},...]} with unquoted keys: column 0 becomes
            // the row id and the remaining columns, in layout order, become data. An empty result
            // gives {rows:[]}.
            sbJson.Append("{");
            sbJson.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //行头
                sbJson.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                //明细
                sbJson.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    // The last cell of a row and the last row omit their trailing comma, so
                    // nothing has to be trimmed afterwards.
                    if (j == dt.Columns.Count - 1)
                    {
                        sbJson.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbJson.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }

                //行尾
                if (i == dt.Rows.Count-1)
                {
                    sbJson.Append("]}");
                }
                else
                {
                    sbJson.Append("]},");
                }
            }
            sbJson.Append("]");
            sbJson.Append("}");
            return sbJson.ToString();
        }

        /// <summary>
        /// 获得航线的Grid
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbJson = new StringBuilder();
            StringBuilder sbjsonUserdata = new StringBuilder();
            StringBuilder sbJsonCell = new StringBuilder();
            string strsql = string.Format("SELECT COUNT(*) FROM code_lanes WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = logDA.GetExcuteSql(strsql).Tables[0];

            sbJson.Append("{");
            sbJson.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //行头
                sbJson.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");

                //明细
                sbjsonUserdata.Append("userdata:{");
                sbJsonCell.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbjsonUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sbJsonCell.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbjsonUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sbJsonCell.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                sbjsonUserdata.Append("}");
                sbJsonCell.Append("]");

                //行尾
                sbJson.Append(sbjsonUserdata.ToString() + ",");
                sbJson.Append(sbJsonCell);
                if (i == dt.Rows.Count - 1)
                {
                    sbJson.Append("}");
                }
                else
                {
                    sbJson.Append("},");
                }
            }
            sbJson.Append("]");
            sbJson.Append("}");
            return sbJson.ToString();
        }

        /// <summary>
        /// 根据Xml架构解析数据集
        /// </summary>
        /// <param name="tempTable">数据集</param>
        /// <returns>数据集</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            //获得grid的设置信息
            UserSettingDA logDA = new UserSettingDA();
            // Without a stored layout the query table is returned untouched; otherwise a new table
            // is built with column 0 first and then only the query columns named in the layout,
            // ordered by their stored index.
            UserSettingEntity userSetting = logDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable dtNew = new DataTable();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);

                    int iColumns = 0;
                    StringBuilder sb1 = new StringBuilder();

                    //添加只读列
                    dtNew.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // One row is created per source row in the same order, so the later columns
                    // can be filled by row position.
                    for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                    {
                        DataRow myDataRow = dtNew.NewRow();
                        myDataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[0].ColumnName].ToString();
                        dtNew.Rows.Add(myDataRow);
                    }

                    // For each index 0 to Count-1 the first layout column with that index is
                    // looked up by exact name among the query columns after the first. Layout
                    // columns with no matching query column are skipped, and query columns not in
                    // the layout are dropped. Example: LANE at 0 and LANEID at 1 gives GID, LANE,
                    // LANEID.
                    while (gridEntity.Columns.Count > iColumns)
                    {
                        foreach (GridColumnEntity gridColEntity in gridEntity.Columns)
                        {
                            if (gridColEntity.Index == iColumns)
                            {
                                for (int iColName = 1; iColName < tempTable.Columns.Count; iColName++)
                                {
                                    if (tempTable.Columns[iColName].ColumnName.Equals(gridColEntity.Name))
                                    {
                                        dtNew.Columns.Add(tempTable.Columns[iColName].ColumnName, tempTable.Columns[iColName].DataType);

                                        for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
                                        {
                                            // Values are copied as their string form into a column
                                            // created with the source column's data type.
                                            dtNew.Rows[iRow][tempTable.Columns[iColName].ColumnName] = tempTable.Rows[iRow][tempTable.Columns[iColName].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        iColumns++;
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
            return dtNew;
        }

        /// <summary>
        /// 获得设置记录
        /// </summary>
        /// <param name="gridEntity">Grid实体</param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Serialises the layout as a user-settings root whose children come in the fixed order
            // gid, userid, create-time, columns, group-by, page. GetSettingXml reads them back by
            // position, so this order and the five children of each column must not change. No XML
            // declaration is added, which keeps the root at ChildNodes[0] for the reader.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement xmlUserSetting = xmlDoc.CreateElement("user-settings");
            //表GID
            XmlElement xmlEleGridGid = xmlDoc.CreateElement("gid");
            xmlEleGridGid.InnerText = gridEntity.GID;
            xmlUserSetting.AppendChild(xmlEleGridGid);
            //用户ID
            XmlElement xmlEleGridUserID = xmlDoc.CreateElement("userid");
            xmlEleGridUserID.InnerText = gridEntity.UserID;
            xmlUserSetting.AppendChild(xmlEleGridUserID);
            //创建时间
            XmlElement xmlEleCreateTime = xmlDoc.CreateElement("create-time");
            // CreateTime is written with DateTime.ToString and read back with DateTime.Parse, so
            // the round trip depends on the same culture at both ends.
            xmlEleCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSetting.AppendChild(xmlEleCreateTime);

            //表头
            XmlElement xmlEleHeader = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement xmlEleHeaderColDetail = xmlDoc.CreateElement("column");

                XmlElement xmlEleHeaderColName = xmlDoc.CreateElement("name");
                xmlEleHeaderColName.InnerText = gridColumnEntity.Name;
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColName);

                XmlElement xmlEleHeaderColDescription = xmlDoc.CreateElement("description");
                xmlEleHeaderColDescription.InnerText = gridColumnEntity.Description;
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColDescription);

                XmlElement xmlEleHeaderColIndex = xmlDoc.CreateElement("index");
                xmlEleHeaderColIndex.InnerText = gridColumnEntity.Index.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColIndex);

                XmlElement xmlEleHeaderColWidth = xmlDoc.CreateElement("width");
                xmlEleHeaderColWidth.InnerText = gridColumnEntity.Width.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColWidth);

                XmlElement xmlEleHeaderColVisible = xmlDoc.CreateElement("visible");
                xmlEleHeaderColVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                xmlEleHeaderColDetail.AppendChild(xmlEleHeaderColVisible);

                xmlEleHeader.AppendChild(xmlEleHeaderColDetail);
            }
            xmlUserSetting.AppendChild(xmlEleHeader);

            //GroupBy
            XmlElement xmlEleGroupBy = xmlDoc.CreateElement("group-by");
            xmlEleGroupBy.InnerText = gridEntity.GroupBy;
            xmlUserSetting.AppendChild(xmlEleGroupBy);

            //表格显示的行数
            XmlElement xmlElePage = xmlDoc.CreateElement("page");
            // page-default and page-pre must stay the first and second children of page, the
            // positions GetSettingXml reads for the default and current page size.
            XmlElement xmlElePageDefault = xmlDoc.CreateElement("page-default");
            xmlElePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlElePage.AppendChild(xmlElePageDefault);
            XmlElement xmlElePagePre = xmlDoc.CreateElement("page-pre");
            xmlElePagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlElePage.AppendChild(xmlElePagePre);
            xmlUserSetting.AppendChild(xmlElePage);

            xmlDoc.AppendChild(xmlUserSetting);
            return xmlDoc;
        }
    }
}
