/*
 * Serves a client-registration grid over AJAX: the query string's handle picks one action, and the
 * response body is the whole result with no page markup. 'setting' returns the signed-in user's
 * saved column layout as JSON, 'page' writes a count built from eb_custreg, 'list' returns one
 * page of eb_custreg rows, and 'rename' changes a column's display text in the saved layout. The
 * layout is stored as XML per user and type "30". GetSettingXml reads it into a GridEntity and
 * GetUserSettingXml writes it back in the same element order. GetSqlDataIndex uses it to reorder
 * query columns before they are serialized. Every action needs USERID in session, and strISAUDIT
 * and strRange are appended to each WHERE clause.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace CalbeRo.Accounts
{
    public class ClientSignInAuditGridSource : System.Web.UI.Page
    {
        #region 变量声明
        /// <summary>
        /// Both stay 0 when cur_page or show_page is absent; a present but non-numeric value makes
        /// int.Parse throw a FormatException.
        /// </summary>
        int iCurrentPage, iShowPage;
        string strHandle, strOldHeader, strNewHeader;
        /// <summary>
        /// strISAUDIT is a SQL fragment, not a flag: it holds " and ISAUDIT=0", " and ISAUDIT=1" or
        /// an empty string. It stays null when ISAUDIT is missing or has any other value, and
        /// concatenating null adds nothing, so then no audit filter applies.
        /// </summary>
        public string strUserID, strISAUDIT;
        /// <summary>
        /// Setting type passed with the user ID to every GetUserSettingByUserIDType call, so all
        /// actions read and write the same saved layout.
        /// </summary>
        string strType = "30";
        /// <summary>
        /// Appended after strISAUDIT in each WHERE clause; it is empty here, so it adds no
        /// condition.
        /// </summary>
        string strRange = string.Empty;
        #endregion

        RangeDA RangeDA = new RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Every action depends on the session user to find the layout; without it the request
            // goes to the error page and nothing below runs.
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
                // Lower-cased here so the comparisons below match whatever case the client sent.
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
            if (Request.QueryString["ISAUDIT"] != null)
            {
                if (Request.QueryString["ISAUDIT"].ToString().Trim().Equals("0"))  //未审核
                {
                    strISAUDIT = " and ISAUDIT=0";
                }
                else if (Request.QueryString["ISAUDIT"].ToString().Trim().Equals("1")) //已审核
                {
                    strISAUDIT = " and ISAUDIT=1";
                }
                else if (Request.QueryString["ISAUDIT"].ToString().Trim().Equals("2")) //查询全部
                {
                    strISAUDIT = "";
                }
            }
            string strReturn = "";
            if (strHandle != null)
            {

                if (strHandle.Equals("list"))//当获取数据集时做判断
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)   //参数有问题
                    {
                        strReturn = "-2";
                    }
                }
                #region 加载设置
                // The four handle checks are separate ifs, but handle holds one value, so at most
                // one of them writes to the response; an unknown handle writes nothing.
                if (strHandle.Trim().ToLower().Equals("setting"))//加载配置信息
                {
                    Response.Write(GetUserSettingJson());
                }
                #endregion

                #region 获取页面信息
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the integer from GetPageInfo as plain text.
                    Response.Write(GetPageInfo().ToString());
                }
                #endregion

                #region  列表
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Argument order matters: GetLogContent takes page size first, then page
                    // number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                #endregion

                #region 修改列头显示名称
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encode = new UnicodeEncoding();
                        strOldHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encode.GetString(encode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 tells the client that one or both header parameters were missing.
                        Response.Write("-1");
                    }
                }
                #endregion


            }
            else
            {
                strReturn = "-1"; //参数错误
            }
        }
        #region 更新列头显示名称

        /// <summary>
        /// 更新列头显示名称
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns what UpdateUserSetting returns, or -3 when the user has no saved layout for
            // type "30" or the record has no GID.
            int iReturn = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    // Only the first column whose Description equals the old header is renamed. If
                    // none matches, the layout is still written back unchanged and the update
                    // result is returned.
                    foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                    {
                        if (gridColumn.Description.Equals(tempOldHeader))
                        {
                            gridColumn.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Rebuilds the whole XML from the entity, so the stored layout keeps the
                    // element order that GetSettingXml reads by position.
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iReturn = userSettingDA.UpdateUserSetting(userSetting);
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

        #endregion
        #region 获取用户列表显示配置信息

        /// <summary>
        /// 获取用户列表显示配置信息
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":PagePreCount,"columns":[...]} by hand. Returns the text -3 instead
            // when there is no saved layout or it has no GID.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbWrite = new StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    sbWrite.Append("{");
                    sbWrite.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    sbWrite.Append("\"columns\":");
                    int iCount = 0;
                    StringBuilder sbTemp = new StringBuilder();
                    // Columns are emitted by Index, not by stored order: for each position
                    // 0..Count-1, the first column with that Index is written. Example: three
                    // columns stored with Index 2,0,1 come out as 0,1,2. A column whose Index is
                    // duplicated, negative or not below Count is left out.
                    while (gridEntity.Columns.Count > iCount)
                    {
                        foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            if (gridColumn.Index == iCount)
                            {
                                StringBuilder sTemp = new StringBuilder();
                                // Name and description go through JsonConvert.ToString so quotes
                                // and control characters are escaped; the numeric fields are
                                // written as bare numbers.
                                sTemp.Append("{\"name\":" + JsonConvert.ToString(gridColumn.Name) + ",");
                                sTemp.Append("\"description\":" + JsonConvert.ToString(gridColumn.Description) + ",");
                                sTemp.Append("\"index\":" + gridColumn.Index.ToString() + ",");
                                sTemp.Append("\"width\":" + gridColumn.Width.ToString() + ",");
                                sTemp.Append("\"visible\":" + gridColumn.VisibleState.ToString());
                                sbTemp.Append(sTemp.ToString() + "},");
                                break;
                            }
                        }
                        iCount++;
                    }
                    // Each entry ends with a comma, so the last one is cut here; with no entries
                    // the result is an empty array [].
                    string strTemp = sbTemp.ToString().Trim();
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, (strTemp.Length) - 1);
                    }
                    strTemp = "[" + strTemp + "]";
                    sbWrite.Append(strTemp);
                    sbWrite.Append("}");
                }
                else
                {
                    sbWrite.Append("-3");
                }
            }
            else
            {
                sbWrite.Append("-3");
            }

            return sbWrite.ToString();
        }
        #endregion

        #region 解析列表配置XML文件

        /// <summary>
        /// 解析列表配置XML文件
        /// </summary>
        /// <param name="strXml"></param>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout purely by position. Under the root, children 0-5 must be gid,
            // userid, create-time, columns, group-by and page (page-default, then page-pre), which
            // is the order GetUserSettingXml writes.
            XmlDocument xml = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities referenced in
            // the stored text.
            xml.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            // Any missing node, or a non-numeric index, width, visible or page count, throws. The
            // exception reaches the caller, so a malformed stored layout fails the whole request.
            try
            {
                xml.LoadXml(strXml);
                gridEntity.GID = xml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with DateTime.Parse under the current culture, matching the
                // DateTime.ToString used when the XML is written.
                gridEntity.CreateTime = DateTime.Parse(xml.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                // Each column node likewise holds name, description, index and width as its first
                // four children.
                int iColumeCount = xml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumeCount; i++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn.Index = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // visible is optional as a fifth child; when it is absent, VisibleState keeps
                    // whatever value a new GridColumnEntity has.
                    if (xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumn.VisibleState = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    gridColumns.Add(gridColumn);
                }
                gridEntity.Columns = gridColumns;
                gridEntity.GroupBy = xml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        #region 获取页码信息

        /// <summary>
        /// 获取页码信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbWrite = new StringBuilder();
            // Counts eb_custreg with the same audit filter and strRange as the list query, and
            // returns whatever LogDA.GetPageTotal makes of that count.
            string strTotalSql = string.Format("SELECT COUNT(*) FROM eb_custreg where 1=1 " + strISAUDIT + strRange);
            int iPageTotal = logDA.GetPageTotal(strTotalSql);
            return iPageTotal;
        }
        #endregion

        #region 获取列表内容
        /// <summary>
        /// 获取列表内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder sbWrite = new StringBuilder();
            string strSql = "";
            string strTop = "";
            string strNot = "";
            {
                // Paging needs both a positive page size and a positive page number. Otherwise the
                // else branch runs a query whose WHERE 1>2 returns the same columns with no rows,
                // giving {rows:[]}.
                if (tempShowPage > 0 && tempCurPage > 0)
                {
                    // Page 1 is simply the newest tempShowPage matching rows by CREATETIME.
                    if (tempCurPage == 1)
                    {
                        // The CASE blanks TEL values equal to '86-0-0', '86--' or '86' and returns
                        // every other value as stored.
                        strSql = string.Format("SELECT {0} GID,LOGINNAME,DESCRIPTION,EMAIL,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,ADDR,QQ,MSN,SALE,CREATETIME FROM eb_custreg where 1=1 " + strISAUDIT + strRange + " ORDER BY CREATETIME DESC", "top " + tempShowPage);
                    }
                    else
                    {
                        // Later pages skip earlier rows by GID. With tempShowPage 20 and
                        // tempCurPage 3, strNot is "top 40" and strTop is "top 20", so the 40
                        // newest matching GIDs are excluded and the next 20 are taken.
                        strNot = "top " + (tempShowPage * (tempCurPage - 1));
                        strTop = "top " + tempShowPage;
                        // The excluded set is ordered over the same filtered rows as the page
                        // itself.
                        strSql = string.Format("SELECT GID,LOGINNAME,DESCRIPTION,EMAIL,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,ADDR,QQ,MSN,SALE,CREATETIME FROM (SELECT {1} * FROM eb_custreg WHERE GID NOT IN (SELECT {0} GID FROM eb_custreg where 1=1 " + strISAUDIT + strRange + " ORDER BY CREATETIME DESC ) " + strISAUDIT + strRange + " ORDER BY CREATETIME DESC) AS A where 1=1 " + strISAUDIT + strRange, strNot, strTop);
                    }
                }
                else
                {
                    strSql = "SELECT GID,LOGINNAME,DESCRIPTION,EMAIL,(case TEL when '86-0-0' then '' when '86--' then '' when '86' then '' else TEL end) as TEL,ADDR,QQ,MSN,SALE,CREATETIME FROM eb_custreg where 1>2 ";

                }
            }
            // GetSqlDataIndex reorders and filters the columns to the user's layout first, so the
            // output follows the saved Index values, not the SELECT list.
            DataTable dtTemp = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            sbWrite.Append("{");
            sbWrite.Append("rows:[");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // The first column becomes the row id, and the remaining columns, in layout order,
                // become the data array. Each value is escaped through JsonConvert.ToString, while
                // the rows, id and data keys are written without quotes.
                sbWrite.Append("{id:" + JsonConvert.ToString(dtTemp.Rows[i][0].ToString()) + ",");
                sbWrite.Append("data:[");
                for (int j = 1; j < dtTemp.Columns.Count; j++)
                {
                    if (j == (dtTemp.Columns.Count - 1))
                    {
                        sbWrite.Append(JsonConvert.ToString(dtTemp.Rows[i][j].ToString()));
                    }
                    else
                    {
                        sbWrite.Append(JsonConvert.ToString(dtTemp.Rows[i][j].ToString()) + ",");
                    }
                }
                // Commas go only between rows, so an empty table gives {rows:[]}.
                if (i == (dtTemp.Rows.Count - 1))
                {
                    sbWrite.Append("]}");
                }
                else
                {
                    sbWrite.Append("]},");
                }
            }
            sbWrite.Append("]");
            sbWrite.Append("}");
            return sbWrite.ToString();
        }

        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbWrite = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            StringBuilder sbUserData = new StringBuilder();
            string strTotalSql = string.Format("SELECT COUNT(*) FROM eb_custreg where 1=1 " + strISAUDIT + strRange);
            DataTable dtTemp = logDA.GetExcuteSql(strTotalSql).Tables[0];
            sbWrite.Append("{");
            sbWrite.Append("rows:[");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                sbWrite.Append("{id:\"" + dtTemp.Rows[i][0].ToString() + "\",");
                sbUserData.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < dtTemp.Columns.Count; j++)
                {
                    if (j == (dtTemp.Columns.Count - 1))
                    {
                        sbUserData.Append("\"" + dtTemp.Columns[j].ColumnName + "\":\"" + dtTemp.Rows[i][j].ToString() + "\"");
                        sbData.Append("\"" + dtTemp.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUserData.Append("\"" + dtTemp.Columns[j].ColumnName + "\":\"" + dtTemp.Rows[i][j].ToString() + "\",");
                        sbData.Append("\"" + dtTemp.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUserData.Append("}");
                sbData.Append("]");

                sbWrite.Append(sbUserData.ToString() + ",");
                sbWrite.Append(sbData);
                if (i == (dtTemp.Rows.Count - 1))
                {
                    sbWrite.Append("}");
                }
                else
                {
                    sbWrite.Append("},");
                }
            }
            sbWrite.Append("]");
            sbWrite.Append("}");
            return sbWrite.ToString();
        }

        #endregion

        #region 获得SQL语句当前娴熟顺序生成数据表

        /// <summary>
        /// 获得SQL语句当前娴熟顺序生成数据表
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the input table unchanged when there is no saved layout or its GID is null;
            // otherwise returns a new table built from the layout.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbWrite = new StringBuilder();
            DataTable dtTemp = new DataTable();
            if (userSetting != null)
            {
                if (userSetting.GID != null)
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    int iCount = 0;
                    StringBuilder sbTemp = new StringBuilder();
                    // The first input column is always copied as the new first column, whatever
                    // the layout says, because GetLogContent reads column 0 as the row id.
                    dtTemp.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int q = 0; q < tempTable.Rows.Count; q++)
                    {
                        DataRow dr = dtTemp.NewRow();
                        // Values are copied as strings, so a column keeps its DataType but its
                        // cells are filled from ToString text.
                        dr[tempTable.Columns[0].ColumnName] = tempTable.Rows[q][tempTable.Columns[0].ColumnName].ToString();
                        dtTemp.Rows.Add(dr);
                    }
                    // Same Index walk as GetUserSettingJson: for each position, the first layout
                    // column with that Index is looked up by Name among input columns 1..n.
                    // Example: EMAIL at Index 0 and LOGINNAME at Index 1 yields GID, EMAIL,
                    // LOGINNAME. SELECT columns absent from the layout are dropped, layout names
                    // absent from the SELECT are skipped, and the visible flag plays no part.
                    while (gridEntity.Columns.Count > iCount)
                    {
                        foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                        {
                            if (gridColumn.Index == iCount)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(gridColumn.Name))
                                    {
                                        dtTemp.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int q = 0; q < tempTable.Rows.Count; q++)
                                        {
                                            dtTemp.Rows[q][tempTable.Columns[i].ColumnName] = tempTable.Rows[q][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }

                        }
                        iCount++;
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
            return dtTemp;
        }
        #endregion


        #region 保存列表显示配置信息至用户配置XML文件

        /// <summary>
        /// 保存列表显示配置信息至用户配置XML文件
        /// </summary>
        /// <param name="gridEntity"></param>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the layout as <user-settings> with children in exactly the order
            // GetSettingXml reads by position; reordering or inserting an element would shift
            // every index there.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");
            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");

            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createTime = doc.CreateElement("create-time");
            // Uses DateTime.ToString under the current culture, so GetSettingXml must be able to
            // DateTime.Parse it back under the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);
            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity gridColumn in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");
                XmlElement colName = doc.CreateElement("name");
                colName.InnerText = gridColumn.Name;
                column.AppendChild(colName);
                XmlElement description = doc.CreateElement("description");
                description.InnerText = gridColumn.Description;
                column.AppendChild(description);
                XmlElement index = doc.CreateElement("index");
                index.InnerText = gridColumn.Index.ToString();
                column.AppendChild(index);
                XmlElement width = doc.CreateElement("width");
                width.InnerText = gridColumn.Width.ToString();
                column.AppendChild(width);
                // visible is always written, so layouts saved here always carry the fifth column
                // child that GetSettingXml treats as optional.
                XmlElement visible = doc.CreateElement("visible");
                visible.InnerText = gridColumn.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);
            XmlElement page = doc.CreateElement("page");
            XmlElement pageDefault = doc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = doc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);
            doc.AppendChild(root);
            return doc;
        }
        #endregion
    }
}
