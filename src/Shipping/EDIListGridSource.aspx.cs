/*
 * Serves the data behind a shipping EDI grid as plain-text responses, picked by the "handle" query
 * value: the saved column layout, a row count, one page of rows, or a column rename. Every branch
 * needs a logged-in user id from Session, because the user's grid settings are looked up by that
 * id and the fixed type key. Those settings are stored as XML. GetSettingXml reads that XML by
 * element position and GetUserSettingXml writes it back in the same order, so the two must change
 * together. Row data is fetched with SQL built from paging numbers and an optional DOCGID filter,
 * then reordered to match the saved column order before being written out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using System.Data;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// Code-behind page that writes its result straight into the response body; it renders no
    /// markup of its own.
    /// </summary>
    public class EDIListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number from cur_page, starting at 1; it stays 0 when the query value is absent.
        /// </summary>
        private int iCurrentPage;           //当前页
        /// <summary>
        /// Rows per page from show_page; it stays 0 when the query value is absent.
        /// </summary>
        private int iShowPage;              //显示条数
        /// <summary>
        /// Lower-cased "handle" query value that picks which response Page_Load writes.
        /// </summary>
        private string strHandle;
        public string strUserID;
        /// <summary>
        /// Old and new header text for a rename, after escape sequences in the query values have
        /// been unescaped.
        /// </summary>
        private string strOldHeader, strNewHeader;
        /// <summary>
        /// Filter fragment " and DOCGID='…'" that is appended to every WHERE clause; single quotes
        /// in the value are doubled.
        /// </summary>
        private string strDOCGID;
        /// <summary>
        /// Settings type key passed with the user id on every settings lookup, so all settings
        /// reads and the update touch the same record.
        /// </summary>
        private string strType = "16" ;
        /// <summary>
        /// Reads the session and the query values, then writes exactly one of the handle responses;
        /// a handle value that matches no branch writes nothing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            /*因Session会失效，IE是当前页面关闭浏览器自动关闭Session，所以加上验证操作，并跳转至错误页面*/
            if (Session["USERID"] != null)
            {
                // The trimmed id becomes the settings owner for all later lookups.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // A missing session user is sent to the error page. The return keeps the rest of
                // Page_Load from running without a user id.
                Server.Transfer("~/Error/FriendError.aspx");
                return;      //跳转
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page fails
            // the request instead of defaulting.
            if (Request.QueryString["cur_page"] != null)
            {
                //当前页
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                //显示条数
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["DOCGID"] != null)
            {
                //Check的GID集合
                strDOCGID = " and DOCGID='" + Request.QueryString["DOCGID"].ToString().Trim().Replace("'", "''") + "'";
            }
            string ostrMsg = "";
            if (strHandle != null)
            {
                //列表
                if (strHandle.Equals("list"))
                {
                    // The -2 code is set only when both numbers are out of range. GetLogContent
                    // still receives the values and returns an empty string if either one is 0 or
                    // less.
                    if (iCurrentPage <= 0 && iShowPage < 0)    //-2 当前页小于1，条数小于0
                    {
                        ostrMsg = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    //获取配置信息
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the filtered row count as a bare integer.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    //从客户端UTF8转为 PAGE需要的UTF8
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                        strOldHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes the integer result of the settings update, or -3 when the user
                        // has no usable settings.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 means one of the two header values is missing.
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                ostrMsg = "-1";     //-1 无便准    
            }
        }

        #region 修改Grid Header列名

        //修改表头列名
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            //获取XML
            UserSettingDA objDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            if (objUserSettingEntity != null)
            {
                if (objUserSettingEntity.GID != null)
                {
                    // Parsing throws if the stored XML lacks any of the positional elements, so a
                    // damaged record fails the rename instead of returning a code.
                    objGridEntity = GetSettingXml(objUserSettingEntity.Xml);
                    foreach (GridColumnEntity objTemp in objGridEntity.Columns)
                    {
                        if (objTemp.Description.Equals(tempOldHeader))
                        {
                            objTemp.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Rebuilds the XML from the entity instead of editing text, so the saved
                    // element order always matches what GetSettingXml expects.
                    objUserSettingEntity.Xml = GetUserSettingXml(objGridEntity).OuterXml;
                    iResult = objDA.UpdateUserSetting(objUserSettingEntity);
                    //返回结果
                }
                else
                {
                    // -3 marks a user whose settings record exists but has no GID, the same code
                    // used when no record exists.
                    iResult = -3;               //初始状态-3
                }
            }
            else
            {
                iResult = -3;               //初始状态-3
            }
            return iResult;
        }
        #endregion

        #region 用户配置信息处理
        /// <summary>
        /// 获取客户配置列头列表
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA objDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            StringBuilder sb = new StringBuilder();
            //换成Json格式字符串切换列头
            if (objUserSettingEntity != null)
            {
                //获取XML
                if (objUserSettingEntity.GID != null)
                {
                    objGridEntity = GetSettingXml(objUserSettingEntity.Xml);
                    sb.Append("{");
                    // show is PagePreCount, the saved rows-per-page value, not the default count.
                    sb.Append("\"show\":" + objGridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int intIndex = 0;
                    StringBuilder sbTemp = new StringBuilder();
                    StringBuilder sbDX = null;
                    // Walks positions 0 to Count-1 and emits the first column whose Index equals
                    // each position. With three columns indexed 0, 1 and 5, only the first two are
                    // written, because position 5 is never reached.
                    for (; objGridEntity.Columns.Count > intIndex; intIndex++)
                    {
                        foreach (GridColumnEntity objTemp in objGridEntity.Columns)
                        {
                            if (objTemp.Index == intIndex)
                            {
                                sbDX = new StringBuilder();
                                // Names and descriptions are written between quotes as they are,
                                // so the output is valid JSON only when they hold no quotes or
                                // backslashes.
                                sbDX.Append("{\"name\":\"" + objTemp.Name + "\",");
                                sbDX.Append("\"description\":\"" + objTemp.Description + "\",");
                                sbDX.Append("\"index\":" + objTemp.Index.ToString() + ",");
                                sbDX.Append("\"width\":" + objTemp.Width.ToString() + ",");
                                sbDX.Append("\"visible\":" + objTemp.VisibleState.ToString());
                                sbTemp.Append(sbDX.ToString() + "},");
                                break;
                            }
                        }
                    }
                    string sss = sbTemp.ToString().Trim();
                    // Removes the comma after the last column object; with no matching columns the
                    // array becomes [].
                    if (sss.EndsWith(","))
                    {
                        sss = sss.Substring(0, sss.Length - 1);
                    }
                    sss = "[" + sss + "]";
                    sb.Append(sss);
                    sb.Append("}");
                }
                else
                {
                    sb.Append("-3");                           //初始状态-3
                }
            }
            else
            {
                sb.Append("-3");                               //初始状态-3                              
            }
            return sb.ToString();
        }

        /// <summary>
        /// 配置信息XML转为实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument objDocument = new XmlDocument();
            // With no resolver, loading the XML does not fetch external resources such as DTDs.
            objDocument.XmlResolver = null;
            GridEntity objGridEntity = new GridEntity();
            try
            {
                objDocument.LoadXml(strXml);
                //权限基本信息
                objGridEntity.GID = objDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                objGridEntity.UserID = objDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The time was written with DateTime.ToString and is read back with
                // DateTime.Parse. Both use the current culture, so a culture change between saving
                // and loading can make this throw.
                objGridEntity.CreateTime = DateTime.Parse(objDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //栏位
                IList<GridColumnEntity> objColumnList = new List<GridColumnEntity>();
                int intIndex = objDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intIndex; i++)
                {
                    GridColumnEntity objGridColumn = new GridColumnEntity();
                    // Each column's children are read by position as name, description, index,
                    // width, visible.
                    objGridColumn.Name = objDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    objGridColumn.Description = objDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    objGridColumn.Index = int.Parse(objDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    objGridColumn.Width = int.Parse(objDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    objGridColumn.VisibleState = int.Parse(objDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    objColumnList.Add(objGridColumn);
                }
                objGridEntity.Columns = objColumnList;
                //其他信息
                objGridEntity.GroupBy = objDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default first and page-pre second.
                objGridEntity.DefaultPrePageCount = int.Parse(objDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                objGridEntity.PagePreCount = int.Parse(objDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or indexing error goes to the caller. None of the callers catch it, so
                // the request fails.
                throw ex;
            }
            return objGridEntity;
        }
        #endregion

        #region List数据Json处理

        /// <summary>
        /// 获取总行数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA objDA = new LogDA();
            StringBuilder SBCount = new StringBuilder();
            // string.Format has no placeholders here and only passes the concatenated text
            // through.
            string strCount = string.Format("SELECT COUNT(*) FROM temp_op_seae_edi where 1=1 " + strDOCGID.Trim());
            int intTotalCount = objDA.GetPageTotal(strCount);               //总行数
            return intTotalCount;
        }

        /// <summary>
        /// 获取日志Json
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA objDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            string strSQL = "";
            string strBottom = "";
            string strTop = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 needs only TOP n, with the same ISOK, MBLNO ordering as the later pages.
                if (tempCurPage == 1)
                {
                    strSQL = string.Format("SELECT {0} GID,sISOK=(case ISOK when 1 then '完成' when 0 then '出错' end),MBLNO,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,PKGS,CARRIER,KGS,CBM FROM temp_op_seae_edi where 1=1 " + strDOCGID.Trim() + " ORDER BY ISOK,MBLNO"
                            , "top " + tempShowPage);                                             //第一页
                }
                else
                {
                    // Later pages skip the earlier rows by GID. With 20 rows per page on page 3,
                    // the inner query takes the first 40 GIDs ("top 40") and the middle query
                    // takes the next "top 20" not among them, which are rows 41 to 60.
                    strTop = "top " + (tempShowPage * (tempCurPage - 1));
                    strBottom = "top " + tempShowPage;
                    // {0} is the skip count and {1} the page size. The DOCGID filter is applied
                    // both in the subquery and in the outer WHERE, so both sets come from the same
                    // filtered rows.
                    strSQL = string.Format("SELECT GID,sISOK=(case ISOK when 1 then '完成' when 0 then '出错' end),MBLNO,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,PKGS,CARRIER,KGS,CBM FROM (SELECT {1} * FROM temp_op_seae_edi WHERE GID NOT IN (SELECT {0} GID FROM temp_op_seae_edi where 1=1 " + strDOCGID.Trim() + " ORDER BY ISOK,MBLNO) " + strDOCGID.Trim() + " ORDER BY ISOK,MBLNO) AS A ", strTop, strBottom);
                }
            }
            else
            {
                return "";
            }
            // Reorders and filters the columns by the user's layout before serializing, so column
            // 0 stays GID and the data entries follow the saved column order.
            DataTable objData = GetSqlDataIndex(objDA.GetExcuteSql(strSQL).Tables[0]);
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < objData.Rows.Count; i++)
            {
                // The first column becomes the row id and is left out of data.
                sb.Append("{id:\"" + objData.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                for (int j = 1; j < objData.Columns.Count; j++)
                {
                    // Only the last value has no trailing comma; values are written in quotes as
                    // they are, without escaping.
                    if (j == objData.Columns.Count - 1)
                    {
                        sb.Append("\"" + objData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + objData.Rows[i][j].ToString() + "\",");
                    }
                }
                //最后一行不加","
                if (i == objData.Rows.Count - 1)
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


        #region 通过列头配置控制显示Index和是否显示
        /// <summary>
        /// SQL添加显示索引
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA objDA = new UserSettingDA();
            UserSettingEntity objUserSettingEntity = objDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGridEntity = null;
            StringBuilder sbTemp = new StringBuilder();
            DataTable tableResult = new DataTable();
            if (objUserSettingEntity != null)
            {
                //获取XML
                if (objUserSettingEntity.GID != null)
                {
                    objGridEntity = GetSettingXml(objUserSettingEntity.Xml);
                    int intIndex = 0;
                    StringBuilder sb = new StringBuilder();
                    // Copies column 0 and adds one row per source row first, so later columns can
                    // be filled by row position j.
                    tableResult.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow DR = tableResult.NewRow();
                        DR[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tableResult.Rows.Add(DR);
                    }
                    // Uses the same position scan as GetUserSettingJson, so the data order matches
                    // the column order the client received.
                    for (; objGridEntity.Columns.Count > intIndex; intIndex++)
                    {
                        foreach (GridColumnEntity objTemp in objGridEntity.Columns)
                        {
                            if (objTemp.Index == intIndex)
                            {
                                // Starts at 1 so that a layout entry naming the GID column does
                                // not add it a second time.
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(objTemp.Name))
                                    {
                                        // The new column keeps the source data type; the string
                                        // values assigned below are converted back to that type.
                                        tableResult.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // A null value, or a blank value in a DateTime column, is left as
                                            // DBNull. Assigning an empty string would fail
                                            // conversion to the typed column.
                                            if (tempTable.Rows[j].IsNull(tempTable.Columns[i].ColumnName) || (tempTable.Columns[i].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString().Trim().Equals("")))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                tableResult.Rows[j][tempTable.Columns[i].ColumnName] = tempTable.Rows[j][tempTable.Columns[i].ColumnName].ToString();
                                            }
                                        }
                                        // The first break stops after the first query column with
                                        // the name. The outer break moves on to the next position
                                        // after the first layout entry with this index.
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
            return tableResult;
        }


        /// <summary>
        /// XML用户配置信息
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            XmlElement rootElement = objXmlDoc.CreateElement("user-settings");
            //权限基础rootSetting
            XmlElement eGID = objXmlDoc.CreateElement("gid");
            eGID.InnerText = gridEntity.GID;
            rootElement.AppendChild(eGID);
            XmlElement eUserID = objXmlDoc.CreateElement("userid");
            eUserID.InnerText = gridEntity.UserID;
            rootElement.AppendChild(eUserID);
            XmlElement eCreateTime = objXmlDoc.CreateElement("create-time");
            // Written with the current culture and read back by DateTime.Parse under the same
            // assumption.
            eCreateTime.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(eCreateTime);
            //权限column栏位rootColumn
            XmlElement eColumns = objXmlDoc.CreateElement("columns");
            XmlElement eColumn = null;
            XmlElement eName = null;
            XmlElement eDescription = null;
            XmlElement eIndex = null;
            XmlElement eWidth = null;
            XmlElement eVisible = null;
            // Columns are written in list order, not Index order; the Index values are kept so
            // readers can reorder them.
            foreach (GridColumnEntity objEntity in gridEntity.Columns)
            {
                eColumn = objXmlDoc.CreateElement("column");
                eName = objXmlDoc.CreateElement("name");
                eName.InnerText = objEntity.Name;
                eColumn.AppendChild(eName);
                eDescription = objXmlDoc.CreateElement("description");
                eDescription.InnerText = objEntity.Description;
                eColumn.AppendChild(eDescription);
                eIndex = objXmlDoc.CreateElement("index");
                eIndex.InnerText = objEntity.Index.ToString();
                eColumn.AppendChild(eIndex);
                eWidth = objXmlDoc.CreateElement("width");
                eWidth.InnerText = objEntity.Width.ToString();
                eColumn.AppendChild(eWidth);
                eVisible = objXmlDoc.CreateElement("visible");
                eVisible.InnerText = objEntity.VisibleState.ToString();
                eColumn.AppendChild(eVisible);
                //添加到columns组
                eColumns.AppendChild(eColumn);
            }
            rootElement.AppendChild(eColumns);
            //其他信息
            XmlElement eGroupBy = objXmlDoc.CreateElement("group-by");
            eGroupBy.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(eGroupBy);
            // page-default must come before page-pre, because the reader takes them as children 0
            // and 1.
            XmlElement eRecord = objXmlDoc.CreateElement("page");
            XmlElement eDefaultPrePageCount = objXmlDoc.CreateElement("page-default");
            eDefaultPrePageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            eRecord.AppendChild(eDefaultPrePageCount);
            XmlElement ePagePreCount = objXmlDoc.CreateElement("page-pre");
            ePagePreCount.InnerText = gridEntity.PagePreCount.ToString();
            eRecord.AppendChild(ePagePreCount);
            rootElement.AppendChild(eRecord);
            // The root is added last and with no XML declaration, so it becomes ChildNodes[0] when
            // the XML is loaded again.
            objXmlDoc.AppendChild(rootElement);
            return objXmlDoc;
        }
        #endregion

        #endregion
    }
}
