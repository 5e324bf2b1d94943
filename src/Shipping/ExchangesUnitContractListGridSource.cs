/*
 * Answers background requests for a contract grid. It reads the session user and the query string,
 * then turns the user's visibility range into a SQL filter. It then picks one handler by the
 * "handle" parameter and writes JSON-like text, a bare count or XML straight to the response. The
 * grid layout (column order, captions, widths, page size) is a per-user XML setting found by user
 * ID and strType. GetSettingXml reads it by node position, and GetUserSettingXml writes it back in
 * that same order, so the two must change together. strLINKID and strRange are SQL fragments
 * appended after "where 1=1" in every contract query, so Page_Load must set both before any query
 * method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;

namespace CalbeRo.Shipping
{
    public class ExchangesUnitContractListGridSource : System.Web.UI.Page
    {
        #region
        /// <summary>
        /// One-based page number from cur_page; it stays 0 when the parameter is absent.
        /// </summary>
        private int iCurrentPage;

        /// <summary>
        /// Rows per page from show_page; GetLogContent needs it and iCurrentPage both above zero to
        /// return any rows.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Lowercased handle name that picks the handler; it stays null when the parameter is
        /// missing, and then nothing is written.
        /// </summary>
        private string strHandle;

        public string strUserID;

        /// <summary>
        /// Setting type passed with the user ID to every GetUserSettingByUserIDType call. Reads and
        /// the rename write must use the same value so they hit the same stored record.
        /// </summary>
        private string strType = "15";
        /// <summary>
        /// Holds the range code from GetVISIBLERANGE at first, and is then replaced by the SQL
        /// fragment for that code.
        /// </summary>
        private string strRange = string.Empty;

        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        private string strOldHeader;

        private string strNewHeader;

        /// <summary>
        /// Either empty or a complete " and LINKID='…'" condition, ready to append to a WHERE
        /// clause.
        /// </summary>
        private string strLINKID;

        /// <summary>
        /// Unescaped LINKID text, read as a customer name by BuildXML and GetJosonResult; it stays
        /// null when LINKID is not sent.
        /// </summary>
        private string strCustName;
        #endregion

        /// <summary>
        /// Runs once per request. The session check must come first because the range lookup and
        /// every setting lookup are keyed by strUserID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //验证session
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // A request without a logged-in user goes to the error page and never reaches the
                // handlers.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #region HTTP请求-获取对应请求信息
            if (Request.QueryString["handle"] != null)
            {
                // Lowercasing here lets the handle comparisons below match whatever case the
                // client sends.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on text such as "abc", so a malformed cur_page
                // or show_page fails the whole request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["LINKID"] != null)
            {
                // Single quotes are doubled so the value stays one string literal; for example
                // O'Neil becomes 'O''Neil'.
                strLINKID = " and LINKID='" + Request.QueryString["LINKID"].ToString().Trim().Replace("'", "''") + "'";
                var b = new System.Text.UnicodeEncoding();
                strCustName = b.GetString(b.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["LINKID"].ToString())));
            }
            else
            {
                strLINKID = "";
            }


            #endregion
            //查看权限范围   0 不开启  1 本公司 2 本部门 3 本人 4 其他
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");

            // Code 0 adds no filter. Codes 1 and 3 limit LINKID to the list returned by RangeDA,
            // placed directly inside "in(...)". Code 4 and any unknown code get " and 1<0", which
            // is never true, so lists are empty and counts are 0.
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and LINKID in(" + RangeDA.GetUnitCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and LINKID in(" + RangeDA.GetUnitPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            string Err = "";
            if (strHandle != null)
            {


                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                        Err = "-2";
                }

                // "setting" returns the stored column layout and page size for the grid.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());

                    return;
                }
                // "page" returns the total matching row count as plain decimal text, for example
                // "57".
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());

                    return;
                }
                // "list" returns one page of rows, in the column order taken from the user's
                // setting.
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                    return;
                }
                // "rename" needs both old_header and new_header. If either is missing it writes
                // "-1"; otherwise it writes the integer from UpdateColumnHeader.
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        var b = new System.Text.UnicodeEncoding();
                        strOldHeader = b.GetString(b.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = b.GetString(b.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                   
                    return;
                }
                // "seaicustname" returns the option list from BuildXML as text/xml.
                if (strHandle.Trim().ToLower().Equals("seaicustname"))
                {
                    var doc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(doc.OuterXml.ToString());
                    return;
                }

                // "seailoadtel" returns tel, fax and email for the contract whose SHOWNAME equals
                // strCustName.
                if (strHandle.Trim().ToLower().Equals("seailoadtel"))
                {
                    Response.Write(GetJosonResult());
                    return;
                }
            }
            else
            {
                // A request without a handle ends here with an empty response body.
                Err = "-1";
            }
            
        }

        //更新表头（同步右侧导航对应数据）
        private int UpdateColumnHeader(string tempOldHeader,string tempNewHeader)
        {
            // Renames one column caption in the stored layout and saves it. The result is
            // UpdateUserSetting's return value, or -3 when there is no setting record or its GID
            // is null.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();

            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity seGridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    seGridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose Description matches exactly is renamed. With no
                    // match the layout is saved back unchanged.
                    foreach (GridColumnEntity tempEntity in seGridEntity.Columns)
                    {
                        if (tempEntity.Description.Equals(tempOldHeader))
                        {
                            tempEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Serialising through GetUserSettingXml keeps the node order that
                    // GetSettingXml depends on when it reads the record back.
                    userSettingEntity.Xml = GetUserSettingXml(seGridEntity).OuterXml;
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

        //返回用户设置json数据
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();

            // Same lookup key as UpdateColumnHeader and GetSqlDataIndex, so the client sees the
            // layout that list output follows.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity seGridEntity = null;
            StringBuilder sb = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    seGridEntity = GetSettingXml(userSettingEntity.Xml);

                    sb.Append("{");
                    // "show" is taken from PagePreCount (page-pre), not from DefaultPrePageCount.
                    sb.Append("\"show\":" + seGridEntity.PagePreCount + ",");
                    sb.Append("\"columns\":");
                    int ccount = 0;
                    StringBuilder sb1 = new StringBuilder();
                    // Columns are emitted in display order. Position p goes from 0 to Count-1, and
                    // the first column with Index == p is written. Stored indexes B=0, C=1, A=2
                    // produce B, C, A. A position with no match is skipped, and an index at or
                    // above Count is never written.
                    while (seGridEntity.Columns.Count > ccount)
                    {
                        StringBuilder sb2;
                        foreach (GridColumnEntity tempEntity in seGridEntity.Columns)
                        {
                            if (tempEntity.Index == ccount)
                            {
                                sb2 = new StringBuilder();
                                sb2.Append("{\"name\":\"" + tempEntity.Name + "\",");
                                sb2.Append("\"description\":\"" + tempEntity.Description + "\",");
                                sb2.Append("\"index\":" + tempEntity.Index.ToString() + ",");
                                sb2.Append("\"width\":" + tempEntity.Width.ToString() + ",");
                                sb2.Append("\"visible\":" + tempEntity.VisibleState.ToString());
                                sb1.Append(sb2.ToString() + "},");
                                break;
                            }

                        }
                        ccount++;
                    }
                    // Every column entry ends with a comma, so the last one is cut before
                    // bracketing; "{..},{..}," becomes "[{..},{..}]", and no columns gives "[]".
                    string tempColumnStr = sb1.ToString().Trim();
                    if (tempColumnStr.EndsWith(","))
                    {
                        tempColumnStr = tempColumnStr.Substring(0, tempColumnStr.Length - 1);
                    }
                    tempColumnStr = "[" + tempColumnStr + "]";
                    sb.Append(tempColumnStr);
                    sb.Append("}");
                }
                else
                {
                    // "-3" is written as bare text in place of an object, so the client must check
                    // for it before parsing.
                    sb.Append("-3");
                }
            }
            else
            {
                sb.Append("-3"); 
            }
            return sb.ToString();
        }

        //解析格子设置实体类
        private GridEntity GetSettingXml(string strXml)
        {
            //验证
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            xmlDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // Reading is by position, not by name. ChildNodes[0] must be the root element, so
                // no declaration or comment may come before it. Its children must be gid, userid,
                // create-time, columns, group-by and page, in that order.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches CreateTime.ToString() in
                // GetUserSettingXml only while both run under the same culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> iltColumns = new List<GridColumnEntity>();
                int iColumnCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int ii = 0; ii < iColumnCount; ii++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    // Each column node must hold name, description, index, width and visible, in
                    // that order; the last three must be integers.
                    columnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[ii].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[ii].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[ii].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[ii].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[ii].ChildNodes[4].InnerText.Trim());
                    iltColumns.Add(columnEntity);
                }
                gridEntity.Columns = iltColumns;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page node holds page-default and then page-pre.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any parse or index error goes to the caller, so a malformed setting fails the
                // whole request.
                throw ex;
            }
            return gridEntity;
        }

        #region 获取分页信息
        private int GetPageInfo()
        {
            // Uses the same LINKID and range filters as GetLogContent, so the count agrees with
            // the rows that paging can reach.
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            //查看数据
            string strSQL = string.Format("SELECT COUNT(*) FROM info_client_Contract where 1=1 " + strLINKID.Trim() + strRange);
            int iCount = logDA.GetPageTotal(strSQL);

            return iCount;
        }
        #endregion

        #region
        /// <summary>
        /// Builds one page of rows as a JavaScript object literal. tempShowPage is the page size
        /// and tempCurPage is one-based; if either is not positive, an always-false query returns
        /// the same columns with no rows.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {

            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();

            //查看数据
            String strSQL = "";
            string strTop = "";
            string strTempTop = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // GID must stay the first selected column, because the writer below uses
                    // column 0 as the row id and GetSqlDataIndex keeps column 0 first.
                    // MODIFIEDUSER is swapped for the user's SHOWNAME by a correlated subquery.
                    strSQL = string.Format("SELECT {0} " + " GID,CONTRACTNO,convert(char(10),SIGNINGDATE,20) AS SIGNINGDATE," +
                        "convert(char(10),STARTDATE,20) AS STARTDATE,convert(char(10),CANCELDATE,20) AS CANCELDATE,CHIEF,MODIFIEDUSER=(select SHOWNAME from [user] where GID=info_client_Contract.MODIFIEDUSER),MODIFIEDTIME" +
                        " FROM info_client_Contract where 1=1 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC", "top " + tempShowPage);
                }
                else
                {
                    
                    // Later pages skip the first size×(page−1) rows with NOT IN and then take TOP
                    // size. With size 20 and page 3 this is "top 40" skipped and "top 20" taken,
                    // so rows 41–60 by MODIFIEDTIME descending. Very large inputs overflow the int
                    // product.
                    strTempTop = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    // The outer query on alias A sorts again and looks up MODIFIEDUSER from A,
                    // because the inner TOP subquery returns raw columns.
                    strSQL = string.Format("SELECT GID,CONTRACTNO,convert(char(10),SIGNINGDATE,20) AS SIGNINGDATE," +
                        "convert(char(10),STARTDATE,20) AS STARTDATE,convert(char(10),CANCELDATE,20) AS CANCELDATE,CHIEF,MODIFIEDUSER=(select SHOWNAME from [user] where GID=A.MODIFIEDUSER),MODIFIEDTIME"+
                        " FROM (SELECT " + strTop +
                        " * FROM info_client_Contract WHERE GID NOT IN (SELECT " + strTempTop + " GID FROM info_client_Contract where 1=1 " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC ) " + strLINKID.Trim() + strRange + " ORDER BY MODIFIEDTIME DESC" +
                        ") AS A ORDER BY MODIFIEDTIME DESC"
                        );
                }

            }
            else
            {
                strSQL = "SELECT GID,CONTRACTNO,convert(char(10),SIGNINGDATE,20) AS SIGNINGDATE," +
                       "convert(char(10),STARTDATE,20) AS STARTDATE,convert(char(10),CANCELDATE,20) AS CANCELDATE,CHIEF,MODIFIEDUSER=(select SHOWNAME from [user] where GID=info_client_Contract.MODIFIEDUSER),MODIFIEDTIME FROM info_client_Contract where 1<0 ";

            }
            // Columns are reordered and filtered by the user's layout before serialising.
            DataTable tempTable = GetSqlDataIndex(logDA.GetExcuteSql(strSQL).Tables[0]);
            #region
            // Keys rows, id and data are unquoted, so the client must read the output as a
            // JavaScript object literal rather than strict JSON.
            sb.Append("{");
            sb.Append("rows:[");
            for (int ii = 0; ii < tempTable.Rows.Count; ii++)
            {
                // JavaScriptStringEncode escapes quotes and backslashes so each value fits inside
                // its double-quoted string. A row comes out like {id:"g1",data:["C-01","x"]}.
                sb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[ii][0].ToString()) + "\",");
                sb.Append("data:[");
                for (int jj = 1; jj < tempTable.Columns.Count; jj++)
                {
                    if (jj == tempTable.Columns.Count - 1)
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[ii][jj].ToString()) + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + HttpUtility.JavaScriptStringEncode(tempTable.Rows[ii][jj].ToString()) + "\",");
                    }
                }
                // A comma goes between row objects but not after the last one; no rows gives
                // {rows:[]}.
                if (ii == tempTable.Rows.Count - 1)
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
            #endregion
            return sb.ToString();
        }
        #endregion

        #region 获取格子列表数据
        /// <summary>
        /// Serialises the result of the count query into the same id and data row shape as
        /// GetLogContent, plus a userdata object that maps each column name to its value. Column 0
        /// becomes the id.
        /// </summary>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder sb = new StringBuilder();
            StringBuilder sbUserdata = new StringBuilder();
            StringBuilder sbData = new StringBuilder();
            //查看数据
            string strSQL = string.Format("SELECT COUNT(*) FROM info_client_Contract where 1=1 " + strLINKID.Trim() + strRange);
            // Runs the same filtered count as GetPageInfo, through GetExcuteSql instead of
            // GetPageTotal.
            DataTable dt = logDA.GetExcuteSql(strSQL).Tables[0];
            #region
            sb.Append("{");
            sb.Append("rows:[");
            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                sb.Append("{id:\"" + dt.Rows[ii][0].ToString() + "\",");
                sbUserdata.Append("userdata:{");
                sbData.Append("data:[");
                for (int jj = 1; jj < dt.Columns.Count; jj++)
                {
                    if (jj == dt.Columns.Count - 1)
                    {
                        sbUserdata.Append("\"" + dt.Columns[jj].ColumnName + "\":\"" + dt.Rows[ii][jj].ToString() + "\"");
                        sbData.Append("\"" + dt.Rows[ii][jj].ToString() + "\"");
                    }
                    else
                    {
                        sbUserdata.Append("\"" + dt.Columns[jj].ColumnName + "\":\"" + dt.Rows[ii][jj].ToString() + "\",");
                        sbData.Append("\"" + dt.Rows[ii][jj].ToString() + "\",");
                    }
                }
                sbUserdata.Append("}");
                sbData.Append("]");
                sb.Append(sbUserdata.ToString() + ",");
                sb.Append(sbData);
                if (ii == dt.Rows.Count - 1)
                {
                    sb.Append("}");
                }
                else
                {
                    sb.Append("},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            #endregion
            return sb.ToString();
        }
        #endregion

        #region 按用户设置整理列数据
        /// <summary>
        /// Returns a new table holding column 0 and then the layout's columns in Index order. Any
        /// source column missing from the layout is dropped. Without a setting record, or with a
        /// null GID, the input table comes back unchanged.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity seGridEntity = null;
            StringBuilder sb = new StringBuilder();
            DataTable userDataTable = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    seGridEntity = GetSettingXml(userSettingEntity.Xml);

                    int ccount = 0;
                    StringBuilder sb1 = new StringBuilder();
                    // Column 0, the GID, is copied first so it stays at index 0 where
                    // GetLogContent reads the row id.
                    userDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    // One empty target row is made for each source row, so later columns can be
                    // filled by the same row index jj.
                    for (int ii = 0; ii < tempTable.Rows.Count; ii++)
                    {
                        DataRow dataRow = userDataTable.NewRow();
                        dataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[ii][tempTable.Columns[0].ColumnName].ToString();

                        userDataTable.Rows.Add(dataRow);
                    }
                    // Same position walk as GetUserSettingJson. With CHIEF at index 0 and
                    // CONTRACTNO at index 1 the result is GID, CHIEF, CONTRACTNO. VisibleState is
                    // not checked, and a layout name with no matching source column adds nothing.
                    while (seGridEntity.Columns.Count > ccount)
                    {
                        foreach (GridColumnEntity tempEntity in seGridEntity.Columns)
                        {
                            if (tempEntity.Index == ccount)
                            {
                                for (int ii = 1; ii < tempTable.Columns.Count; ii++)
                                {
                                    if (tempTable.Columns[ii].ColumnName.Equals(tempEntity.Name))
                                    {
                                        // Two layout entries with the same Name would add the
                                        // column twice, and DataTable throws
                                        // DuplicateNameException.
                                        userDataTable.Columns.Add(tempTable.Columns[ii].ColumnName, tempTable.Columns[ii].DataType);
                                        for (int jj = 0; jj < tempTable.Rows.Count; jj++)
                                        {
                                            // An empty value in a DateTime column is skipped and
                                            // left as DBNull, because assigning "" to that column
                                            // would throw.
                                            if (tempTable.Columns[ii].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[jj][tempTable.Columns[ii].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            // The value goes in as its string form, and the
                                            // DataTable converts it back to the column's type.
                                            userDataTable.Rows[jj][tempTable.Columns[ii].ColumnName] = tempTable.Rows[jj][tempTable.Columns[ii].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                    
                                }
                                break;
                            }

                        }
                        ccount++;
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
            return userDataTable;
        }
        #endregion

        #region 修改排序方式时重新生成xml格式设置数据
        /// <summary>
        /// 生成xml文件
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Elements are appended in exactly the order GetSettingXml reads them by position. No
            // XML declaration is added, so the root stays at ChildNodes[0].
            XmlDocument myDoc = new XmlDocument();

            XmlElement userSettings = myDoc.CreateElement("user-settings");

            XmlElement gid = myDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettings.AppendChild(gid);

            XmlElement userid = myDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            userSettings.AppendChild(userid);

            XmlElement createTime = myDoc.CreateElement("create-time");
            // Written with current-culture formatting and read back with DateTime.Parse.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(createTime);

            XmlElement columns = myDoc.CreateElement("columns");
            foreach (GridColumnEntity tempEntity in gridEntity.Columns)
            {
                XmlElement column = myDoc.CreateElement("column");

                XmlElement name = myDoc.CreateElement("name");
                name.InnerText = tempEntity.Name;
                column.AppendChild(name);

                XmlElement description = myDoc.CreateElement("description");
                description.InnerText = tempEntity.Description;
                column.AppendChild(description);

                XmlElement index = myDoc.CreateElement("index");
                index.InnerText = tempEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = myDoc.CreateElement("width");
                width.InnerText = tempEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = myDoc.CreateElement("visible");
                visible.InnerText = tempEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            userSettings.AppendChild(columns);

            XmlElement groupBy = myDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(groupBy);

            XmlElement page = myDoc.CreateElement("page");
            XmlElement pageDefault = myDoc.CreateElement("page-default");
            // page-default comes before page-pre to match child indexes 0 and 1 in GetSettingXml.
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = myDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSettings.AppendChild(page);

            myDoc.AppendChild(userSettings);

            return myDoc;
        }
        #endregion
        #region
        /// <summary>
        /// Parses BuildXML's text into a document. Any parse error is swallowed and an empty
        /// document is returned, whose OuterXml is an empty string.
        /// </summary>
        public XmlDocument GetDoc()
        {
            XmlDocument xmlDoc = new XmlDocument();

            //把XML数据转化为xml文件

            string strXmlDoc = BuildXML();
            try
            {
                xmlDoc.LoadXml(strXmlDoc);
            }
            catch (System.Exception)
            {
            }
            return xmlDoc;
        }

        /// <summary>
        /// Produces a &lt;complete&gt; root with one &lt;option&gt; for each contract SHOWNAME of
        /// the customer whose shortname equals strCustName. A blank option is always appended last.
        /// </summary>
        public string BuildXML()
        {

            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", string.Empty);

            // Without a customer name only the blank option is written.
            if (!string.IsNullOrEmpty(strCustName))
            {
                #region  查询客户的合同
                string str = "";
                T_ALL_DA da1 = new T_ALL_DA();
                // Contracts are linked to customers through LINKID = info_client.GID, and quotes
                // in the name are doubled.
                DataSet ds = da1.GetAllSQL("select * from info_client_Contract where linkid in (select GID from info_client where shortname='" + strCustName.Replace("'", "''") + "')");
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Blank names are left out, and each option uses the same SHOWNAME as both
                        // value and text.
                        if (dr["SHOWNAME"].ToString().Trim() != "")
                        {
                            str = dr["SHOWNAME"].ToString().Trim();
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["SHOWNAME"].ToString().Trim(), str);
                        }
                    }
                }
                #endregion
            }


            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            // Every "&" in the finished text, values included, becomes "&amp;" so LoadXml accepts
            // names such as "A&B".
            return sb.ToString().Replace("&", "&amp;");

        }
        #endregion

        #region
        /// <summary>
        /// Returns {tel:"…",fax:"…",email:"…"} for the contract whose SHOWNAME equals strCustName.
        /// </summary>
        private String GetJosonResult()
        {
            string strTel = "";
            string strFax = "";
            string strEmail = "";
            T_ALL_DA da12 = new T_ALL_DA();
            // A missing LINKID leaves strCustName null, and the ?? turns it into an empty name.
            DataSet ds = da12.GetAllSQL("select * from info_client_Contract where showname ='" + (strCustName ?? "").Replace("'", "''") + "'");
            if (ds != null)
            {
                // Each row overwrites the previous values, so the last matching row wins; no match
                // leaves all three fields empty.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    strTel = dr["tel"].ToString().Trim();
                    strFax = dr["fax"].ToString().Trim();
                    strEmail = dr["email"].ToString().Trim();
                }
            }
            System.Text.StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("tel:\"" + strTel + "\",");
            str.Append("fax:\"" + strFax + "\",");
            str.Append("email:\"" + strEmail + "\"");
            str.Append("}");
            return str.ToString();
        }
        #endregion
    }
}
